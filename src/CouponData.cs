/// <summary>
/// Holds one coupon's data as public mutable fields: a store name, a class name chosen from GPS, an
/// NCMB object id, and the image, link, share text and scope details taken from an NCMB location.
/// </summary>
public class CouponData
{
	//base情報
	public string locationName;   //店名
	public string location_class; // GPSから判定した時のclass名
	public string objectId;       // NCMB ObjectId
	
	//NCMBのLocationから
	public string coupon_img;   //クーポンのスプライト
	public string url;
	public string share_text;
	public string name;
	public string store_img;
	public int    spscope_price;
	public int    spscope_id;
	public string spscope_name;
	public string spscope_img;
	
	/// <summary>
	/// Sets every field to empty or zero except locationName, which stays null.
	/// </summary>
	public CouponData()
	{
		this.location_class = string.Empty;
		this.objectId = string.Empty;
		this.coupon_img = string.Empty;
		this.url = string.Empty;
		this.share_text = string.Empty;
		this.name = string.Empty;
		this.store_img = string.Empty;
		this.spscope_price = 0;
		this.spscope_id = 0;
		this.spscope_name = string.Empty;
		this.spscope_img = string.Empty;
		
	}
	
	
}
