/*
 * Produces a share image as a JPEG under the app's persistent data folder, through coroutines run
 * with StartCoroutine. GenerateShareImage lets GUISharePic build its view, waits 0.2 seconds,
 * snapshots it, writes Share/1.jpg and records that path in imagePath before destroying the
 * snapshot view.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class GameUISharePopUp : MonoBehaviour
{
    /// <summary>
    /// 分享图片路径
    /// </summary>
    string imagePath = "";

    /// <summary>
    /// 生成分享截图
    /// </summary>
    IEnumerator GenerateShareScreenshot()
    {
        string fileName = Application.persistentDataPath + "/pic.jpg";
        Debug.Log("fileName= " + fileName);
        if (File.Exists(fileName))
        {
            File.Delete(fileName);    //删除旧文件
        }

        //等待渲染线程结束        
        yield return new WaitForEndOfFrame();
        //截图并保存
        Application.CaptureScreenshot(fileName);
        // CaptureScreenshot writes the file asynchronously, so this polls once per frame until it
        // appears; deleting the old file first keeps a stale copy from ending the wait early.
        while (!File.Exists(fileName))
        {
            yield return null;
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 二进制加载图片
    /// </summary>
    Texture2D LoadImageFromBytes(byte[] bytes)
    {
        Texture2D tex = new Texture2D(512, 512, TextureFormat.ARGB32, false);
        tex.LoadImage(bytes);
        return tex;
    }

    /// <summary>
    /// 生成分享图片并保存
    /// </summary>
    public IEnumerator GenerateShareImage()
    {
        GUISharePic.Instance.init();

        yield return new WaitForSeconds(0.2f);

        //截指定大小图片,截图压缩质量可指定0~100  
        Texture2D imgData = GUISharePic.Instance.TakeSnapShot();
        // Quality 100 is the highest JPEG setting.
        byte[] bytes = imgData.EncodeToJPG(100);

        string savePath = Application.persistentDataPath + "/Share/1.jpg";

        string dirName = Path.GetDirectoryName(savePath);

        if (!Directory.Exists(dirName))
        {
            Directory.CreateDirectory(dirName);
        }
        File.WriteAllBytes(savePath, bytes);
        imagePath = savePath;
        Debug.Log("savePath->" + savePath);
        GUISharePic.Instance.DestroySelf();
        
        yield return new WaitForSeconds(0.1f);
    }
}
