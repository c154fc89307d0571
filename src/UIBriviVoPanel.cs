/*
 * Downloads a text document from a URL and splits it on '*'; when that gives exactly three fields
 * it keeps the second as a link and downloads an image from the first. Show waits until that image
 * has arrived, then enables the content and assigns the texture. Close and Download keep a per-URL
 * counter in PlayerPrefs that is capped at 3, and Download sets it straight to 3 before opening
 * the stored link.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIBriviVoPanel : MonoBehaviour {
	[SerializeField]
	private UITexture texture;
	[SerializeField]
	private GameObject content;
	private string link;
	/// <summary>
	/// Static, so every instance shares it. It becomes true as soon as the show coroutine starts,
	/// even before the image is ready, and false in Close.
	/// </summary>
	public static bool isShowing = false;

	private Texture2D tex;

	private string rawLink;

	public void Init(string raw){
		rawLink = raw;
		StartCoroutine(C_LoadDoc (raw, (string rawraw) => {
			Debug.LogWarning(rawraw);
			var parsed = ParseRawAdSettings(rawraw);
			// For example, "a*b*c" takes the image from "a" and the link from "b". Any other field
			// count leaves both link and tex unset, so C_Show keeps waiting.
			if(parsed.Length == 3){
				link = parsed[1];
				StartCoroutine("C_LoadAdImage", parsed[0]);
			}
		}));
	}

	public void InitAndShow(string raw){
		rawLink = raw;
		Init (raw);
		Show ();
	}

	public void Show(){
		StartCoroutine ("C_Show");
	}

	private IEnumerator C_LoadDoc(string link, Action<string> cb){
		WWW www = new WWW (link);
		yield return www;
		cb (www.text);
	}

	private void LoadAdImage(string link){
		StartCoroutine ("C_LoadAdImage", link);
	}

	private IEnumerator C_LoadAdImage(string link){
		WWW www = new WWW (link);
		yield return www;
		tex = www.texture;
	}

	private IEnumerator C_Show(){
		isShowing = true;
		// Polls once per frame until C_LoadAdImage assigns tex. Close can stop this by name
		// because Show started it by its string name.
		while(tex == null){
			yield return null;
		}
		content.SetActive (true);
		texture.mainTexture = tex;
	}

	private string[] ParseRawAdSettings(string raw){
		return raw.Split ('*');
	}

	public void Close(){
		isShowing = false;
		int showsTotal = PlayerPrefs.GetInt ("ADS_LOCATION" + rawLink, 0);
		showsTotal++;
		// For example, a stored 2 becomes 3 and is saved, while a stored 3 becomes 4 and is not
		// saved, so the value stays at 3.
		if (showsTotal <= 3) {
			PlayerPrefs.SetInt ("ADS_LOCATION" + rawLink, showsTotal);
		}
		PlayerPrefs.Save ();
		content.SetActive (false);
		StopCoroutine ("C_Show");
	}

	public void Download(){
		PlayerPrefs.SetInt ("ADS_LOCATION" + rawLink, 3);
		PlayerPrefs.Save ();
		if(!string.IsNullOrEmpty(link)){
			Application.OpenURL (link);
		}
		Close();
	}
}
