/// <summary>
/// Request body giving the app version and asset type for the asset bundle list.
/// </summary>
public class APIReqGetAssetBundleList : APIRequest
{
	public string	app_version;
	public int		asset_type;

}
