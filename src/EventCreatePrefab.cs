/*
 * Instantiates a prefab under this event's transform through ObjectManager. The prefab comes from
 * a direct reference, from Resources by path, or from an asset bundle through AssetManager.Load,
 * depending on type. destoryOnSceneChange is passed to ObjectManager on each path, and Execute
 * always returns true.
 */
using UnityEngine;

/// <summary>
/// EventObjectによる「プレハブ作成」イベント
/// </summary>
[EventObjectSetting("", 2000)]
public class EventCreatePrefab : EventObject
{
    /// <summary>
    /// 作成方法
    /// </summary>
    public enum CreateType
    {
        [DisplayName("プレハブの参照")]
        Reference,

		[DisplayName("Resourcesから読み込み")]
		Resources,

        [DisplayName("AssetBundleから読み込み")]
        AssetBundle,
    }

    /// <summary>
    /// アセットの作成方法
    /// </summary>
    [DisplayName("作成方法")]
    public CreateType type;

    /// <summary>
    /// 作成するプレハブ
    /// </summary>
    [DisplayName("作成するプレハブ")]
    [Tooltip("プロジェクトビューからプレハブを指定します。")]
    [ShowIfProperty("type", CreateType.Reference)]
    [DisallowNullOrEmpty]
    public GameObject prefab = null;

    /// <summary>
    /// プレハブがあるアセットバンドル名
    /// </summary>
    [DisplayName("アセットバンドル名")]
    [Tooltip("プレハブの存在するアセットバンドルのフォルダ名を指定します。")]
    [ShowIfProperty("type", CreateType.AssetBundle)]
    [DisallowNullOrEmpty]
    public string assetBundleName = string.Empty;

    /// <summary>
    /// 作成するプレハブ名
    /// </summary>
    [DisplayName("プレハブ名")]
	[Tooltip("作成するプレハブのファイル名を指定します。")]
    [ShowIfProperty("type", CreateType.Resources, CreateType.AssetBundle)]
    [DisallowNullOrEmpty]
    public string prefabName = string.Empty;

    /// <summary>
    /// シーンチェンジで破棄
    /// </summary>
    [DisplayName("シーン遷移時に削除するか")]
	[Tooltip("シーン遷移時に自動的に削除するかどうかを指定します。")]
	[DrawBoolList( "削除する", "削除しない" )]
    public bool destoryOnSceneChange = true;

    /// <summary>
    /// 実行
    /// </summary>
	public override bool Execute()
    {
        // The cases differ only in where the GameObject comes from; the parent transform and the
        // scene-change flag are the same in each.
        switch (type)
        {
            case CreateType.Reference:
                {
					ObjectManager.Instantiate( prefab, this.transform, destoryOnSceneChange );
                }
                break;

			case CreateType.Resources:
				{
					// Resources.Load returns null when no GameObject exists at prefabName, and the
					// cast then passes null on to ObjectManager.Instantiate.
					ObjectManager.Instantiate( (GameObject)Resources.Load( prefabName, typeof(GameObject)), this.transform, destoryOnSceneChange );
				}
				break;

            case CreateType.AssetBundle:
                {
					// assetBundleName selects the bundle and prefabName selects the asset inside
					// it; the Resources case uses the same prefabName field.
					ObjectManager.Instantiate( AssetManager.Load<GameObject>(assetBundleName, prefabName), this.transform, destoryOnSceneChange );
                }
                break;
        }

        return true;
    }
}
