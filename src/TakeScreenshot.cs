/*
 * Saves PNG screenshots when K is pressed: one for each enabled device preset (iPhone 4, iPhone 5,
 * iPad) and one at the custom width and height. Each capture runs as a coroutine that waits for
 * the end of the frame and reads the screen into a texture. It then resamples the texture to its
 * target size with the nested TextureScale and writes it beside the Assets folder under the next
 * unused number. The presets share width, height and prefixName, so each coroutine copies them
 * before its first yield. TextureScale splits the rows across worker threads that share static
 * arrays and ratios.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using System.IO;

public class TakeScreenshot : MonoBehaviour
{
    public int width = 300;
    public int height = 480;
    public string fileExt = ".png";
    public string path = string.Empty;
    /// <summary>
    /// Shared by all prefixes and never reset, so numbers keep rising across presets and
    /// keypresses.
    /// </summary>
    public int screenNom = 0;
    public string prefixName = string.Empty;
    public string fileName = string.Empty;
    /// <summary>
    /// Used only by CaptureScreenshot, as the size factor passed to Application.CaptureScreenshot.
    /// </summary>
    public int superSize = 0;
    public bool custom = true;
    public bool iPhone4RetinaTall = false;
    public bool iPhone5RetinaTall = false;
    public bool iPadRetinaTall = false;
    /// <summary>
    /// Incremented once for each file ScreenshotEncode writes.
    /// </summary>
    int count = 0;
    private string fn = string.Empty;
    
	// Use this for initialization
	void Start () {
        // In the editor Application.dataPath ends in the Assets folder. File names later drop its
        // last six characters, so "/proj/Assets" becomes "/proj/" and files land one folder above
        // Assets.
        path = Application.dataPath;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // GetKeyDown is true only on the frame K goes down, so holding K captures one set.
        if (Input.GetKeyDown(KeyCode.K))
        {
            CaptureScreenshots();
            return;
        }

     
	}

    void CaptureScreenshots()
    {
        // The custom size is kept before the presets overwrite width and height and is restored
        // afterwards, so the inspector values survive a capture.
        int customWidth = width, customHeight = height;
        if (iPhone4RetinaTall == true) 
        {
            prefixName = "iPhone4_";
            width = 640;
            height = 960;
            // StartCoroutine runs ScreenshotEncode up to its first yield at once, so the coroutine
            // copies this prefix and size before the next preset changes them.
            StartCoroutine(ScreenshotEncode());
        }
        if (iPhone5RetinaTall == true) 
        {
            prefixName = "iPhone5_";
            width = 640;
            height = 1136;
            StartCoroutine(ScreenshotEncode());
        }

        if (iPadRetinaTall == true)
        {
            prefixName = "iPad_";
             width = 768;
            height = 1024;
            StartCoroutine(ScreenshotEncode());
        }

        width = customWidth;
        height = customHeight;
        if (custom == true)
        {
            // Custom captures have no prefix, only the scene name and number.
            prefixName = string.Empty;
            StartCoroutine(ScreenshotEncode());
        }

        
         
        

    }

    /// <summary>
    /// Builds a name the same way but takes a number even when that file exists, and then captures
    /// nothing rather than looking for a free number. Unity writes the capture itself, scaled by
    /// superSize.
    /// </summary>
    void CaptureScreenshot()
    {
        Debug.Log("captureScreenshot!");
        fn = path;
        fn = fn.Substring(0, fn.Length - 6);
        int nom = screenNom++;
        fileName = prefixName + Application.loadedLevelName + nom.ToString();
        fn = fn + fileName + fileExt;
        
        if(File.Exists(fn) == false)
        {
            Debug.Log ("captureScreenshot:" + fn);
            Application.CaptureScreenshot(fn, superSize);
        }
        
    }
    /// <summary>
    /// Uses screenNom and then increments it, passing over numbers whose file already exists. For
    /// example, prefix "iPad_", scene "Main" and screenNom 3 give "/proj/iPad_Main3.png".
    /// </summary>
    string GetPathName()
    {
        fn = path;
       
        fn = fn.Substring(0, fn.Length - 6);
        fileName = prefixName + Application.loadedLevelName + screenNom.ToString();
        fn = fn + fileName + fileExt;
        screenNom++;
        // Recursion continues until a free name turns up, and each step advances screenNom.
        return File.Exists(fn) ? GetPathName() : fn;
    }
    IEnumerator ScreenshotEncode()
    {
        // could also be done with Application.CaptureScreenshot
        // but we can't get the path where the file's saved.
        // The prefix and size are kept as they are now, before the next capture sets others.
        string prefix = prefixName;
        int w = width, h = height;
        // ReadPixels must run after rendering finishes, so the coroutine resumes at end of frame;
        // the copies above keep this capture's settings across the wait.
        yield return new WaitForEndOfFrame();

        // The texture has the full screen size in RGB24, so the PNG carries no alpha; resampling
        // to w by h then happens in place.
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        TextureScale.Bilinear(texture, w, h);
       

   
        // Encoding waits until the next frame.
        yield return 0;

        byte[] bytes = texture.EncodeToPNG();

        // GetPathName reads prefixName, so this capture's prefix is put back first. Naming and
        // writing then run with no yield between them, so no other capture changes prefixName in
        // between.
        prefixName = prefix;
        string filePath = GetPathName();  
        System.IO.File.WriteAllBytes(filePath, bytes);
        count++;
        // The texture is freed once its bytes are on disk.
        DestroyObject(texture);  
    }


    /// <summary>
    /// All state is static and is set by ThreadedScale before any worker starts. Workers only read
    /// texColors and the ratios, and each writes only its own rows of newColors, so only
    /// finishCount is guarded.
    /// </summary>
    public class TextureScale
    {
        /// <summary>
        /// Half-open range of target rows, from start up to but not including end.
        /// </summary>
        public class ThreadData
        {
            public int start;
            public int end;
            public ThreadData(int s, int e)
            {
                start = s;
                end = e;
            }
        }

        private static Color[] texColors;
        private static Color[] newColors;
        private static int w;
        private static float ratioX;
        private static float ratioY;
        private static int w2;
        private static int finishCount;
        /// <summary>
        /// Created on the first scale and reused by later ones.
        /// </summary>
        private static Mutex mutex;

        public static void Point(Texture2D tex, int newWidth, int newHeight)
        {
            ThreadedScale(tex, newWidth, newHeight, false);
        }

        public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
        {
            ThreadedScale(tex, newWidth, newHeight, true);
        }

        private static void ThreadedScale(Texture2D tex, int newWidth, int newHeight, bool useBilinear)
        {
            texColors = tex.GetPixels();
            newColors = new Color[newWidth * newHeight];
            if (useBilinear)
            {
                // Bilinear maps across width - 1 so that xFloor + 1 and yFloor + 1 stay inside the
                // source. Shrinking 1280 to 640 gives ratioX = 1279 / 640 ≈ 1.998, and x = 639
                // reads columns 1277 and 1278.
                ratioX = 1.0f / ((float)newWidth / (tex.width - 1));
                ratioY = 1.0f / ((float)newHeight / (tex.height - 1));
            }
            else
            {
                // Point sampling maps whole widths: 1280 to 640 gives ratio 2, so target x reads
                // source column 2x.
                ratioX = ((float)tex.width) / newWidth;
                ratioY = ((float)tex.height) / newHeight;
            }
            w = tex.width;
            w2 = newWidth;
            // There are never more threads than rows; newHeight must be positive, since slice
            // divides by cores.
            var cores = Mathf.Min(SystemInfo.processorCount, newHeight);
            // For example, 1024 rows on 3 cores gives slice 341. Two threads take rows 0–341 and
            // 341–682, and the calling thread takes 682–1024, which includes the remainder row.
            var slice = newHeight / cores;

            finishCount = 0;
            if (mutex == null)
            {
                mutex = new Mutex(false);
            }
            if (cores > 1)
            {
                int i = 0;
                ThreadData threadData;
                for (i = 0; i < cores - 1; i++)
                {
                    threadData = new ThreadData(slice * i, slice * (i + 1));
                    ParameterizedThreadStart ts = useBilinear ? new ParameterizedThreadStart(BilinearScale) : new ParameterizedThreadStart(PointScale);
                    Thread thread = new Thread(ts);
                    thread.Start(threadData);
                }
                threadData = new ThreadData(slice * i, newHeight);
                if (useBilinear)
                {
                    BilinearScale(threadData);
                }
                else
                {
                    PointScale(threadData);
                }
                // Spins until every slice, including the caller's own, has counted itself
                // finished.
                while (finishCount < cores)
                {
                    Thread.Sleep(1);
                }
            }
            else
            {
                ThreadData threadData = new ThreadData(0, newHeight);
                if (useBilinear)
                {
                    BilinearScale(threadData);
                }
                else
                {
                    PointScale(threadData);
                }
            }

            // Resize, SetPixels and Apply use the Unity API, so they run here on the calling
            // thread after all slices are done.
            tex.Resize(newWidth, newHeight);
            tex.SetPixels(newColors);
            tex.Apply();
        }

        public static void BilinearScale(System.Object obj)
        {
            ThreadData threadData = (ThreadData)obj;
            for (var y = threadData.start; y < threadData.end; y++)
            {
                int yFloor = (int)Mathf.Floor(y * ratioY);
                // y1 and y2 are the offsets of the two source rows around the sample. xLerp and y
                // * ratioY - yFloor are the fractional weights, blended horizontally first and
                // then vertically.
                var y1 = yFloor * w;
                var y2 = (yFloor + 1) * w;
                var yw = y * w2;

                for (var x = 0; x < w2; x++)
                {
                    int xFloor = (int)Mathf.Floor(x * ratioX);
                    var xLerp = x * ratioX - xFloor;
                    newColors[yw + x] = ColorLerpUnclamped(ColorLerpUnclamped(texColors[y1 + xFloor], texColors[y1 + xFloor + 1], xLerp),
                                                           ColorLerpUnclamped(texColors[y2 + xFloor], texColors[y2 + xFloor + 1], xLerp),
                                                           y * ratioY - yFloor);
                }
            }

            // Each slice counts itself finished under the mutex, so concurrent increments of
            // finishCount are not lost.
            mutex.WaitOne();
            finishCount++;
            mutex.ReleaseMutex();
        }

        public static void PointScale(System.Object obj)
        {
            ThreadData threadData = (ThreadData)obj;
            for (var y = threadData.start; y < threadData.end; y++)
            {
                // thisY is the offset of the truncated source row; ratioX * x adds a fractional
                // column that is truncated only in the final index.
                var thisY = (int)(ratioY * y) * w;
                var yw = y * w2;
                for (var x = 0; x < w2; x++)
                {
                    newColors[yw + x] = texColors[(int)(thisY + ratioX * x)];
                }
            }

            mutex.WaitOne();
            finishCount++;
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// A linear blend with the weight left unclamped; the weights passed in here lie between 0
        /// and 1.
        /// </summary>
        private static Color ColorLerpUnclamped(Color c1, Color c2, float value)
        {
            return new Color(c1.r + (c2.r - c1.r) * value,
                              c1.g + (c2.g - c1.g) * value,
                              c1.b + (c2.b - c1.b) * value,
                              c1.a + (c2.a - c1.a) * value);
        }
    }
}
