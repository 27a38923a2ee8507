/*
 * Shows one coupon entry. Set takes the data, shows a default UI until the store image is ready,
 * then swaps in the loaded UI and reports completion to StoreCouponManager. The downloaded texture
 * stays on the component and is reused by later Set calls unless forceDownload is true. Remove
 * clears it along with the data. A tap plays a sound and opens a coupon popup with the data and
 * whether SetEnable was called.
 */
using UnityEngine;

public class CouponItem : MonoBehaviour
{
	[SerializeField]
	private UITexture txtrImage;
	
    private CouponData _data;
    private Texture2D  downloadedTexture;
    public GameObject defaultUI;
    public GameObject loadCompleteUI;   //ロードが完了したことを示すUI
    private bool       _loadCompleted;  //ロード済みかどうか

    private bool  _buyEnable;

	public bool LoadCompleted
	{
		get{return _loadCompleted;}
	}
    
	/// <summary>
	/// Both flags are reset on every call, so SetEnable has to be called again after each Set. With
	/// null data the game object's active state is left as it was, and completion is still reported
	/// at once.
	/// </summary>
	public void Set(CouponData data, bool forceDownload = false)
	{
        _loadCompleted = false;
        _buyEnable     = false;
		_data = data;
        defaultUI.SetActive(true);
        loadCompleteUI.SetActive(false);
		if (_data != null)
		{
            this.gameObject.SetActive(true);
			//画像が画像がメモリキャッシュに残っていれば再利用
			if (downloadedTexture != null && forceDownload == false)
			{
				
				this.txtrImage.mainTexture = this.downloadedTexture;
                defaultUI.SetActive(false);
                loadCompleteUI.SetActive(true);

                this.LoadImageComplete();
			}
			else
			{
                _loadCompleted = false;
                StoreCouponManager.Instance.DownloadImage(this._data.store_img, (Texture2D resultTexture) =>
                  {
                      downloadedTexture = resultTexture;
                      this.txtrImage.mainTexture = this.downloadedTexture;
                      defaultUI.SetActive(false);
                      loadCompleteUI.SetActive(true);
                      this.LoadImageComplete();

				});
			}//end else
		}//end if
		else
		{
            LoadImageComplete();
		}
	}//end method


    /// <summary>
    /// Every path of Set reaches this. On the download path it runs only when the callback fires.
    /// </summary>
    private void LoadImageComplete()
    {
		_loadCompleted = true;
        StoreCouponManager.Instance.CouponLoadImageCompleteEvent();
    }
    /// <summary>
    /// 購入できるようにする
    /// </summary>
    public void SetEnable()
    {
        _buyEnable = true;
    }
    
    
    /// <summary>
    /// クーポンを取り除く
    /// </summary>
    public void Remove()
    {
        downloadedTexture = null;
		      
        _loadCompleted = false;
        _data = null;
        _buyEnable = false;
    }//end method
    

	private void OnButtonShowTap()
	{
        SoundManager.Instance.PlaySE("seBtn");
        var info  = new CouponPopupInfo(_data, _buyEnable);
        PopUp.Coupon(info);
	}
	
}//end class
