/*
 * Loads one named asset from an asset bundle inside a coroutine and passes the result to a
 * callback, which receives null when loading fails. There are two ways to load. The plain
 * overloads download through WWW from the Paths.loadPath prefix and hand back an instantiated
 * GameObject. The NP overloads open a file under ProjFileManager's pdPath with
 * AssetBundle.CreateFromFile. Both prefixes are set in Start, so loads started before Start runs
 * build their path from fName alone.
 */
using UnityEngine;
using System.Collections;

public class ABundleLoad : MonoSingleton<ABundleLoad>
{
    /// <summary>
    /// URL prefix for the WWW overloads; fName is appended with no separator.
    /// </summary>
    private string PathURL;
    /// <summary>
    /// Local directory for the NP overloads, already ending in a slash.
    /// </summary>
    private string pdPath;

    private void Start()
    {
        PathURL = Paths.loadPath;
        pdPath = ProjFileManager.Instance.pdPath + "/";
    }

    /// <summary>
    /// Every public loader returns at once; the callback fires on a later frame, when the coroutine
    /// finishes.
    /// </summary>
    public void LoadABundleByName(string fName, string oName, System.Action<GameObject> rf)
    {
        StartCoroutine(LoadABundleByNameFinal(fName, oName, rf));
    }

    public void LoadABundleByName(string fName, string oName, GameObject parent, System.Action<GameObject> rf)
    {
        StartCoroutine(LoadABundleByNameFinal(fName, oName, parent, rf));
    }

    public void LoadABundleByNameNP(string fName, string oName, System.Action<GameObject> rf)
    {
        StartCoroutine(LoadABundleByNameFinalNP(fName, oName, rf));
    }

    /// <summary>
    /// Unlike the other overloads, this one loads the asset as type T and does not Instantiate it,
    /// so the callback receives the bundle's asset itself.
    /// </summary>
    public void LoadABundleByNameNP<T>(string fName, string oName, System.Action<T> rf) where T: Object
    {
        StartCoroutine(LoadABundleByNameFinalNP(fName, oName, rf));
    }

    IEnumerator LoadABundleByNameFinal(string fName, string oName, System.Action<GameObject> rf)
    {
        WWW www = new WWW(PathURL + fName);
        yield return www;

        if (www.error == null)
        {
            // The load is filtered to GameObject, so a missing name or an asset of another type
            // gives a null asset, and the callback then receives null.
            AssetBundleRequest abr = www.assetBundle.LoadAsync(oName, typeof(GameObject));
            yield return abr;
            GameObject go = abr.asset != null ? Instantiate(abr.asset) as GameObject : null;

            if (rf != null)
            {
                rf(go);
            }
            // The bundle is unloaded only after the callback has run. Unload(false) keeps the
            // objects already loaded or instantiated alive.
            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.LogWarning("加载文件"+fName+"失败。");
            if (rf != null)
            {
                rf(null);
            }
        }
        // The WWW is disposed on both the success and the error branch.
        www.Dispose();
    }

    IEnumerator LoadABundleByNameFinal(string fName, string oName, GameObject parent, System.Action<GameObject> rf)
    {
        WWW www = new WWW(PathURL + fName);
        yield return www;

        if (www.error == null)
        {
            AssetBundleRequest abr = www.assetBundle.LoadAsync(oName, typeof(GameObject));
            yield return abr;
            GameObject go = abr.asset != null ? Instantiate(abr.asset) as GameObject : null;
            // Parenting happens only when both objects exist. It resets the local transform, so
            // the clone sits at the parent's origin with identity rotation and unit scale and
            // takes the parent's layer.
            if (go != null && parent != null)
            {
                Transform t = go.transform;
                t.parent = parent.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }

            if (rf != null)
            {
                rf(go);
            }
            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.LogWarning("加载文件" + fName + "失败。");
            if (rf != null)
            {
                rf(null);
            }
        }
        www.Dispose();
    }

    IEnumerator LoadABundleByNameFinalNP(string fName, string oName, System.Action<GameObject> rf)
    {
        // Opens the bundle synchronously; a null result is treated as failure.
        AssetBundle ab = AssetBundle.CreateFromFile(pdPath + fName);
        if (ab != null)
        {
            AssetBundleRequest abr = ab.LoadAsync(oName, typeof(GameObject));
            yield return abr;
            GameObject go = abr.asset != null ? Instantiate(abr.asset) as GameObject : null;

            if (rf != null)
            {
                rf(go);
            }
            ab.Unload(false);
        }
        else
        {
            Debug.LogWarning("加载无压缩文件" + fName + "失败。");
            if (rf != null)
            {
                rf(null);
            }
        }
    }

    IEnumerator LoadABundleByNameFinalNP<T>(string fName, string oName, System.Action<T> rf) where T : Object
    {
        AssetBundle ab = AssetBundle.CreateFromFile(pdPath + fName);
        if (ab != null)
        {
            AssetBundleRequest abr = ab.LoadAsync(oName, typeof(T));
            yield return abr;
            // The as-cast gives null when the loaded asset is not a T.
            T go = abr.asset as T;
            if (rf != null)
            {
                rf(go);
            }
            ab.Unload(false);
        }
        else
        {
            Debug.LogWarning("加载无压缩文件" + fName + "失败。");
            if (rf != null)
            {
                rf(null);
            }
        }
    }
}
