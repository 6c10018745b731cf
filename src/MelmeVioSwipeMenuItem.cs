/*
 * Fills one swipe-menu entry from a MelmeVioPackAsset. It records the subtype and asset, loads the
 * carousel thumbnail under the "Content" child as a scaled sprite, and shows the "Lock" child only
 * when the asset is locked.
 */
using UnityEngine;
using ValnoNor.MelmeVio.Games.Colouring;
using ValnoNor.InAppPurchasing.Shop;
using ValnoNor.SB2D;
using ValnoNor.UI.SwipeMenu;


public class MelmeVioSwipeMenuItem : SwipeMenuItem {
	
	public MelmeVioColouringAssetType dwType;
	public MelmeVioPackAsset assetData;
	public MelmeVioSwipeMenuItem ()
	{
		
	}
	
	public void SetMelmeVioItem(MelmeVioPackAsset packAsset)
	{
		dwType = packAsset.subtype;
		assetData = packAsset;
		this.id = packAsset.id;
		// setup asset
		string imageDest = MelmeVioColouringPackManager.instance.GetCarouselImageFilename(SB_ShopUtils.GetLocalAssetDirectoryPath() + "/" + packAsset.assetName);//image Source in the asset folder is always the relative path of the assetFolder
		if(System.IO.File.Exists(imageDest))
		{
			//Load via scaled
			SB2DScaledSprite sb2dScaled = SB2DSpriteMaker.CreateScaledSprite(transform.Find("Content").gameObject);
			sb2dScaled.LoadImage("file:///" + imageDest);
			GameObject imageHolder = sb2dScaled.gameObject;
			imageHolder.transform.parent = transform.Find("Content").gameObject.transform;
			SpriteRenderer imageSpriteRenderer = imageHolder.GetComponent<SpriteRenderer>();
			imageSpriteRenderer.sortingOrder = 14;
		}
		else
		{
			UnityEngine.Debug.LogError("NOT FOUND " + imageDest);
		}
		
		//locked
		if (!packAsset.locked)
		{
			transform.Find("Lock").gameObject.SetActive(false);
		}
		else
		{
			transform.Find("Lock").gameObject.SetActive(true);
		}	   
	}
	
	protected void OnDestroy () {
		// Drops the asset reference before the base teardown runs.
		assetData = null;
		base.OnDestroy();
	}
}
