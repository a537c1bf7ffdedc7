/*
 * When ScreenshotButton raises its static flag, renders each camera in screenshotCameras once,
 * saves its image as a numbered JPG, and then clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;
using UnityEngine;
using System.IO;

public class Screenshot : MonoBehaviour
{
    [SerializeField] private Camera[] screenshotCameras;
    int i;

    void Update()
    {
        // The coroutine clears the flag at the end of this same frame, so one press starts one
        // capture.
        if (ScreenshotButton.TakeScreenshotBool == true)
            StartCoroutine(TakeScreenshot());
    }

    IEnumerator TakeScreenshot()
    {
        //Wait until the frame has been rendered before taking the screenshots
        yield return new WaitForEndOfFrame();

        i = 0;
        foreach (Camera sCamera in screenshotCameras)
        {
            //Make sure camera's active
            sCamera.gameObject.SetActive(true);

            int resWidth = 1920;
            int resHeight = 1080;
            Texture2D screenshot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);  //RGB24 for 8bit per channel, 24bit overall, no alpha
            sCamera.Render();
            // ReadPixels copies from RenderTexture.active, so the camera's target texture is made
            // active first.
            RenderTexture.active = sCamera.targetTexture;
            screenshot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            byte[] bytes = screenshot.EncodeToJPG();
            Destroy(screenshot);

            // Files are named Screenshot0.jpg, Screenshot1.jpg and so on in camera order, so each
            // capture overwrites the earlier files.
            File.WriteAllBytes("Screenshot" + i + ".jpg", bytes);
            i++;

            sCamera.gameObject.SetActive(false);
        }

        ScreenshotButton.TakeScreenshotBool = false;
    }
}
