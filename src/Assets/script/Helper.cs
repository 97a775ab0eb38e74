/*
 * Defines the JSON shape for named camera poses and static file, time and JSON helpers built
 * around it. Each WidgetValue holds a target position, Euler rotation and scale, each with its own
 * tween duration. Basejson wraps them in a data list because JsonUtility cannot read a bare
 * top-level array. Reading goes from redTxt or Resources.Load through DesJson to data, and null is
 * passed along at each step, so a missing file ends as a null list. The delete helpers and the
 * timestamp helpers used by DeadLine work on their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Assets.script
{
    [System.Serializable] // 序列化WidgetValue
    public class WidgetValue {
        /// <summary>
        /// JsonUtility maps public fields by name, so JSON keys must match these exactly, for
        /// example move_x or scale_time.
        /// </summary>
        public string widgetName;// 相机名
        public float move_x;
        public float move_y;
        public float move_z;
        /// <summary>
        /// Durations are in seconds and are passed straight to the DOTween calls in
        /// CameraMove.switchCamera.
        /// </summary>
        public float move_time;
        public float rotate_x;
        public float rotate_y;
        public float rotate_z;
        public float rotate_time;
        public float scale_x;
        public float scale_y;
        public float scale_z;
        public float scale_time;
    }
    [System.Serializable] // 序列化Basejson
    public class Basejson {
        public List<WidgetValue> data;
    }
    public class Helper
    {
        // 写入本地json文件缓存目录 UnityDir+/cacheTxt/asset.txt
        public static void WriteCacheLine(string[] Lines)
        {
            // The file is overwritten on each call, with one array element per line, in UTF-8.
            string filepath = Application.temporaryCachePath + "/cacheTxt/asset.txt";

            var dir = Path.GetDirectoryName(filepath);
            // File.WriteAllLines does not create missing folders, so the cacheTxt folder is made
            // first.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            File.WriteAllLines(filepath, Lines, System.Text.Encoding.UTF8);
        }
        // 删除文件所在目录
        public static void deletDir(string filePath)
        {
            // Removes the folder that contains filePath, not filePath itself; for a/b/c.txt it
            // removes a/b and everything inside it.
            var dir = Path.GetDirectoryName(filePath);
            if (Directory.Exists(dir))
            {
                string[] fileName = Directory.GetFiles(dir);
                foreach (var it in fileName)
                {
                    File.Delete(it);
                }
                // The recursive flag also removes any subfolders, which the file loop above does
                // not reach.
                Directory.Delete(dir, true);
            }
        }

        //删除文件
        public static void deletFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        public static void deletFileOrDir(string filepath)
        {
            // A path that is neither a file nor a folder is ignored.
            if (File.Exists(filepath) || Directory.Exists(filepath))
            {
                if (Directory.Exists(filepath))
                {
                    // Depth-first: every child entry is removed through recursion, so the folder
                    // is empty when the non-recursive Directory.Delete runs.
                    string[] fileInfo = Directory.GetFileSystemEntries(filepath);
                    foreach (var it in fileInfo)
                    {
                        deletFileOrDir(it);
                    }
                    Directory.Delete(filepath);
                }
                else
                {
                    File.Delete(filepath);
                }
            }
        }


        //时间戳转换函数
        public static long GetTimeStamp(bool bflag = true)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long ret;
            // True gives whole seconds since the Unix epoch and false gives milliseconds;
            // Convert.ToInt64 rounds to nearest rather than truncating.
            if (bflag)
                ret = Convert.ToInt64(ts.TotalSeconds);
            else
                ret = Convert.ToInt64(ts.TotalMilliseconds);
            return ret;
        }

        public static string ContractJson() {
            return null;
        }

        // 序列化:将Baseson对象序列化为json字符串
        public static string serJson(Basejson json) {
            return JsonUtility.ToJson(json);
        }

        // 反序列化：将传入的json字符串序列化为 Baseson对象
        public static Basejson DesJson(string json) {
            // A null string, as redTxt returns for a missing file, yields null instead of reaching
            // JsonUtility.
            if (json == null) {
                return null;
            }
            return JsonUtility.FromJson<Basejson>(json);
        }

        public static List<WidgetValue> DesJsonFromFile(string filepath) {
            var tmpJson = DesJson(redTxt(filepath));
            if (tmpJson != null) {
                return tmpJson.data;
            }
            return null;
        }
        //从Resources/下读取jason文件
        public static List<WidgetValue> DesJsonFromRes(string filename) {
            // Resources.Load takes a path under a Resources folder without its extension; ToString
            // on the loaded TextAsset gives its text.
            string str = Resources.Load(filename).ToString();

            Basejson tmp = DesJson(str);
            if (tmp != null) {
                return tmp.data;
            }
            return null;
        }




        /**
	 *读取text中的文本 
	 */
        public static string redTxt(string filepath) {
            if (!File.Exists(filepath)) {
                return null;
            }
            StringBuilder ret = new StringBuilder();
            // Encoding.Default depends on the platform and can differ from the UTF-8 used by the
            // write helpers.
            StreamReader sr = new StreamReader(filepath, Encoding.Default);
            String line;
            // Lines are joined with no separator, which keeps JSON readable but drops line breaks
            // from any other text.
            while ((line = sr.ReadLine()) != null) {
                ret.Append(line);
            }
            sr.Close();
            return ret + "";
        }

        /**
         * 将对象写入txt 中
         */
        public static void WriteTxt(string filepath, string json) {
            var dir = Path.GetDirectoryName(filepath);
            if (!Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
            }
            // Overwrites any existing file at the path.
            File.WriteAllText(filepath, json, System.Text.Encoding.UTF8);
        }


        public static long DeadLine(int day) {
            // The 24L makes the product long, so large day counts do not overflow int; for
            // example, day 2 adds 172,800,000 ms to the current millisecond timestamp.
            return GetTimeStamp(false) + day * 24L * 3600 * 1000;
        }



    }
}
