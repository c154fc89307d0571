/*
 * Puts ad images on renderers. Each renderer first gets a shared default material, then, where ads
 * are supported, a remote image chosen at random from a list of ad IDs. The ID list is requested
 * at most once per run: renderers that ask before it arrives are queued and all served by the
 * callback, and later ones load at once. IDs are cached in PlayerPrefs together with the day of
 * year and reused on that same day, and a freshly fetched list also deletes matching cached PNG
 * files.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using UnityEngine;
using System;


/// <summary>
/// Country plus a list of ad networks; SetNetworks stores its own copy of the given array, so later
/// edits to the caller's array don't reach it.
/// </summary>
[Serializable]
public class AdInfo
{
    private string country;
    private string[] networks;


    public AdInfo(string countryFromFile)
    {
        country = countryFromFile; 
    }
    public AdInfo() { }


    public void SetCountry(string countryFromFile)
    {
        country = countryFromFile;
    }

    public void SetNetworks(string[] networksFromFile)
    {
        networks=new string [networksFromFile.Length]; 
        for(int i=0;i<networksFromFile.Length;i++)
        {
            networks[i] = networksFromFile[i];
        }
    }

    public string GetCountry()
    {
        return country;
    }

    public string[] GetNetworks()
    {
        return networks;
    }
}

/// <summary>
/// Serializable holder for AdMob ID strings, one field per platform and format.
/// </summary>
[Serializable]
public class AdMobIdsContainer
{
    public string iPhone;
    public string iPad;
    public string iOSSmart;
    public string iOSFullscreen;
    public string AndroidHandlets;
    public string AndroidTablets;
    public string AndroidSmart;
    public string AndroidFullscreen;
}

public static class GSAd{

    private static string countryCode = string.Empty;
    private static DeviceType deviceType = DeviceType.Unknown; 
    private static Material sourceMaterial = null;
    /// <summary>
    /// Non-null only while an ID fetch is pending; renderers that ask in the meantime are queued
    /// here and served by OnGetCallback.
    /// </summary>
    private static List<Renderer> renderers = null;
    /// <summary>
    /// Received ad IDs; once set, new renderers get a random image straight away instead of
    /// waiting.
    /// </summary>
    private static string[] ids = null;
    private static int day = 0;
    private static Action<string[]> OnGetIds = null;
    private const string _imageUrl = "/ads/get_image/";
    private const string _delimiter = "|";
    private const string _adsUpdateAtName = "ads_updated_at";
    private const string _adsIdsName = "ads_ids";


	/// <summary>
	/// Always assigns the default ad material first, so the renderer shows something until a remote
	/// image loads. There are then three cases: a fetch is pending, so the renderer is queued; no
	/// IDs are known, so it is queued and a fetch starts; IDs are known, so a random one is loaded
	/// now.
	/// </summary>
	public static void SetRandomAds(Renderer rend) {
        rend.material = getSourceMaterial();
        
        if(iOSUtils.IsAdSupport){

			// Has to be read before getIds runs, because that method compares it with today's day
			// of year to decide whether the cache is fresh.
			day = PlayerPrefs.GetInt(_adsUpdateAtName);
			
		    if (renderers != null) {
		        if (rend) {
		            renderers.Add(rend);
		        }
		
		        return;
		    }

		    if (ids == null) {
		        renderers = new List<Renderer>();
		        if (rend) {
		            renderers.Add(rend);
		        }
		
		        if (OnGetIds == null) {
		            OnGetIds = OnGetCallback;
		        }
		
		        getIds(OnGetIds);
		
		        return;
		    }


            if (rend != null)
            {
                string adsUrl = "http://ads-api.example" + _imageUrl+ArrayUtils.RandomItem(ids);

                rend.material= getSourceMaterial() ;

                Server.GetMaterial(rend, adsUrl, true);
            }
        }
	}

    /// <summary>
    /// Built once and shared by every ad renderer: the Mobile/Diffuse shader with the DefaultAd
    /// texture loaded from Resources.
    /// </summary>
    private static Material getSourceMaterial()
    {
        if (sourceMaterial == null)
        {
            Shader diffuseShader = Shader.Find("Mobile/Diffuse");
            sourceMaterial = new Material(diffuseShader);
            sourceMaterial.mainTexture = Resources.Load("DefaultAd", typeof(Texture)) as Texture;
        }

        return sourceMaterial;
    }

    /// <summary>
    /// IDs stored on the same day of year as the saved day are reused without a request. Otherwise
    /// the server is asked, and its answer is saved with today's day joined by the delimiter, even
    /// when the answer is empty; the callback only runs for a non-empty list.
    /// </summary>
    private static void getIds(Action<string[]> completed) {

        if (day == DateTime.Now.DayOfYear && PlayerPrefs.HasKey(_adsIdsName)) {
            var ids = PlayerPrefs.GetString(_adsIdsName).Split(_delimiter.ToCharArray());

            if (ids.Length > 0) {
                completed(ids);
            }

            return;
        }

        Server.GetAdsIds(countryCode, (ids) =>
        {
            if (ids.Length > 0)
            {
                
                // Deletes cached PNGs in the ads folder under persistent data whose file name
                // matches any received ID, and does this before the callback loads images.
                removeOldTextures(ids);
                completed(ids);
            }

            PlayerPrefs.SetInt(_adsUpdateAtName, DateTime.Now.DayOfYear);
            PlayerPrefs.SetString(_adsIdsName, string.Join(_delimiter, ids));
            PlayerPrefs.Save();
        });
    }

    private static void removeOldTextures(string[] ids) {
        var directory = getAdsPath();
        Directory.CreateDirectory(directory);
        var files = Directory.GetFiles(directory, "*.png");
        foreach (var file in files) {
            if (Array.IndexOf(ids, Path.GetFileNameWithoutExtension(file)) != -1) {
                var path = Path.Combine(directory, file);
                File.Delete(path);
            }
        }
    }

    private static string getAdsPath() {
        return Path.Combine(Application.persistentDataPath, "ads");
    }

    /// <summary>
    /// Never returns Unknown: the tablet flag alone decides between AndroidTablet and Android.
    /// </summary>
    public static DeviceType GetDeviceType() {
        var type = DeviceType.Unknown;

        if (AndroidUtils.IsTablet) {
            type = DeviceType.AndroidTablet;
        }else
        {
            type = DeviceType.Android;
        }
        return type;
    }

    /// <summary>
    /// Serves every queued renderer that still exists, each with its own random ID. It then clears
    /// the queue, so later SetRandomAds calls load images directly.
    /// </summary>
    private static void OnGetCallback(string[] receivedIds) {
        ids = receivedIds;

        for (var i = 0; i < renderers.Count; i++) {
            var rend = renderers[i];
            if (rend) {
                string adsUrl = "http://ads-api.example" + _imageUrl+ArrayUtils.RandomItem(ids);

                Server.GetMaterial(rend, adsUrl, true);
            }
		}

		renderers = null;
    }


}
