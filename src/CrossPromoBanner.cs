using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CrossPromoBanner : MonoBehaviour {

	public bool showOnStart = false;
	public float delay;
	public bool removeThisApp;
	public string bannerServerURL;

	protected string bannerAppURL;

	public Image uiBannerImg;
	public struct CrossGame{
		public string img;
		public string bundle;
		public string iosId;

		public CrossGame(string _img,string _bundle, string _iosId=""){
			this.img = _img;
			this.bundle = _bundle;
			this.iosId = _iosId;
		}
		public string GetUrl(){
			string bannerAppURL =string.Empty; 

			#if UNITY_ANDROID 
			bannerAppURL = string.Format("market://details?id={0}", bundle);
			#elif UNITY_WP8
			bannerAppURL = string.Format("zune:reviewapp?appid={0}", bundle);
			#elif UNITY_IOS
			bannerAppURL = string.Format("itms://itunes.apple.com/app/id{0}", iosId);
			#else
			bannerAppURL = string.Format("market://details?id={0}", bundle);
			#endif

			return bannerAppURL;
		}
	}
    public List<CrossGame> tempBase = new List<CrossGame>();
    protected Canvas CanvasBanner
	{
		get{ 
			return GetComponentInParent<Canvas>();
		}
	}

	void Start(){
		if (showOnStart) {
			Show ();
		} else {
			delay = -1;
		}
	}
	public void Show(){
		StartCoroutine ("ShowBanner");
	}

	IEnumerator ShowBanner(){
        
		string platform = "android";
		yield return new WaitForSeconds(delay>0?delay:0.15f);
		string url = string.Format(bannerServerURL, GetCompanyName(),platform);
		WWW wwwText = new WWW (url);
		yield return wwwText;


        if (wwwText.text == string.Empty) {
			yield break;
		}
		Init (wwwText.text);
		if (tempBase.Count == 0) {
			yield break;
		}
		
		int selectId = Random.Range(0,tempBase.Count);

		WWW www = new WWW(tempBase[selectId].img);
		yield return www;
		uiBannerImg.sprite = Sprite.Create(www.texture,new Rect(0, 0, www.texture.width, www.texture.height),new Vector2(www.texture.width/2,www.texture.height/2));
		CanvasBanner.enabled = true;
		bannerAppURL = tempBase [selectId].GetUrl();
	}

	public void BtnBanner(){
        Debug.Log("OPEN " + bannerAppURL);
		Application.OpenURL(bannerAppURL);
        CanvasBanner.enabled = false;
	}

    private void Init (string _txtFile) {
        this.tempBase = new List<CrossGame>();
        string[] lines = _txtFile.Split(new char[]{'\r', '\n'});
		for(int i = 0; i < lines.Length; i++){
			string[] tempStr;
			if (lines [i] != "") {

				tempStr = lines [i].Split (new char[]{';',','});
				// A line without a separator names no game and is skipped.
				if (tempStr.Length > 1)
					this.tempBase.Add(new CrossGame(tempStr[0],tempStr[1],tempStr.Length>2?tempStr[2]:string.Empty));

			}
		}

		RemoveThis ();
	}

	void RemoveThis () {
		if (removeThisApp) {
			string tempBundle = Application.bundleIdentifier.ToLower ();

			for (int i = 0; i < tempBase.Count; i++) {
				if (tempBase [i].bundle.Equals (tempBundle)) {
					tempBase.Remove (tempBase [i]);
					break;
				}
			}
		}
	}

    public string GetCompanyName () {
		string[] companyName = Application.bundleIdentifier.Split(new char[]{'.'});
		return companyName[1];
	}

}
