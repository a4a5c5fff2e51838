using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves a PNG of the screen each time TriggerKey is pressed.
/// </summary>
public class ScreenshotKey : MonoBehaviour 
{
    public KeyCode TriggerKey;

    int count; // number of screenshots, ideally start from 0

    private void Update()
    {
        if (Input.GetKeyDown(TriggerKey))
        {
            // Each press starts its own coroutine, and the capture waits for the end of the frame.
            StartCoroutine(ScreenshotEncode());
        }
    }

    // screenshot function, just attach this to something
    IEnumerator ScreenshotEncode()
    {
        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // create a texture to pass to encoding
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        // put buffer into texture
        texture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        // split the process up--ReadPixels() and the GetPixels() call inside of the encoder are both pretty heavy
        yield return 0;

        byte[] bytes = texture.EncodeToPNG();

        // save our test image
        File.WriteAllBytes(Application.dataPath + "/../" + "screenshot-" + count + ".png", bytes);
        // Incremented only after the write, so files run screenshot-0.png, screenshot-1.png and so
        // on. The count restarts at 0 each run, so earlier files are overwritten.
        count++;

        // Tell unity to delete the texture, by default it seems to keep hold of it and memory crashes will occur after too many screenshots.
        DestroyObject(texture);
    }
}
