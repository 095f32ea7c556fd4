/*
 * Default shop catalogue with three product lists: seal packs priced in yen, and heart and coin
 * packs priced in seals; its setting text says server-sent shop data takes priority.
 */
using UnityEngine;

[DefineSetting(FileName="デフォルトショップデータ", Priority=0, 
               Description="サーバからショップデータが送られてくる場合は、\nサーバのデータが優先されます。")]
public class ShopDataDefine : FU2ScriptableObject<ShopDataDefine>
{
	[SerializeField, DisplayName("シール商品リスト")]	public SealInfo[]	sealList	= new SealInfo[0];
	[SerializeField, DisplayName("ハート商品リスト")]	public ItemInfo[] 	heartList 	= new ItemInfo[0];
	[SerializeField, DisplayName("コイン商品リスト")]	public ItemInfo[]	coinList	= new ItemInfo[0];
	
	[System.Serializable]
	public class ItemInfo
	{
		[DisplayName("商品ID")]		public string	id;
		/// <summary>
		/// Counted in seals, unlike SealInfo.price, which is in yen.
		/// </summary>
		[DisplayName("価格(シール)")]	public int		price;
		[DisplayName("数量")]		public int		num;
		[DisplayName("セールかどうか")]	public bool		isSale;
	}
	
	[System.Serializable]
	public class SealInfo
	{
		[DisplayName("商品ID")]		public string	id;			//!< 商品ID
		[DisplayName("プロダクトID")]	public string	productId;	//!< Itunsに登録されている商品ID
		[DisplayName("価格(￥)")]		public int		price;		//!< 商品価格
		[DisplayName("数量")]		public int		num;		//!< 商品数量
		[DisplayName("セールかどうか")]	public bool		isSale;		//!< セール
	}
}
