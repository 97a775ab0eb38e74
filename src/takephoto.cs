/*
 * Captures the screen as a JPEG in a coroutine, appends the image file name to a text log, and
 * saves the image. On Android the image goes to a gallery folder; elsewhere it goes to persistent
 * data. Start must run first because it sets the log path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class takephoto : MonoBehaviour
{




    int i = 0;

    string Path_save;
    string Path_read;
    string filepath;
    string destination;
    private void Start()
    {
        filepath = Application.persistentDataPath + "/test.txt";
    }


    private void ScreenShot()
    {
        StartCoroutine(getTexture2d());
        
    }
    private IEnumerator getTexture2d()
    {
        Debug.Log("unityA 开始了");
 
        // ReadPixels reads the current frame buffer, which is complete only at the end of the
        // frame.
        yield return new WaitForEndOfFrame();

        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        //readpix 必须为游戏运行状态
        t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // Bytes are encoded before Compress and Destroy, so they hold the full RGB24 capture and
        // stay valid after the texture is gone.
        byte[] bytes = t.EncodeToJPG();
        t.Compress(true);
        t.Apply();
        Destroy(t);
      
        string filename = "IxlaNiaShareImage.jpg";


        System.IO.FileInfo ft = new System.IO.FileInfo(filepath);
        System.IO.StreamWriter sw;
        // Creates the log on first use and appends afterwards, one line per capture.
        if (!ft.Exists)
        {
            sw = ft.CreateText();
        }
        else
        {
            sw = ft.AppendText();
        }
        sw.WriteLine(filename);
        sw.Close();
        sw.Dispose();



        Debug.Log("unityA 快完成了");
        if (Application.platform == RuntimePlatform.Android)
        {
            // Fixed external storage path; the folder is created if it is missing.
            destination = "/mnt/sdcard/DCIM/ARphoto";
            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }
            Debug.Log("unityA 完成了");
            destination = destination + "/" + filename;
            Path_save = destination;

        }
        else
        {
            Path_save = Application.persistentDataPath + "/" + filename;
        }
        // Each capture overwrites the same file name.
        File.WriteAllBytes(Path_save, bytes);
    }

}
