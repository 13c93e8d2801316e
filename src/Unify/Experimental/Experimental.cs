/*
 * Logs a texture's pixel count and first pixel, then attaches a click handler to the object. The
 * handler maps the touch point on its UISprite to texture pixel coordinates and logs the colour at
 * that pixel.
 */
using UnityEngine;
using Extensions;

namespace WelneVan
{
public class Experimental
{
    public static void TestTexture(Texture2D mainTexture, GameObject go, bool invertY)
    {
        Color pixel = mainTexture.GetPixel(0, 0);
        Color[] pixels = mainTexture.GetPixels();
        Debug.Log("pixels.Length " + pixels.Length);
        Debug.Log("pixel " + pixel.ToString());



        Texture2D backTexture = mainTexture;
        Color[] bitNob2 = backTexture.GetPixels();
        Debug.Log("length " + bitNob2.Length);

        NGUIEventDelegate cloud2Delegate = go.AddComponent<NGUIEventDelegate>();
        go.ActiveBoxCollider(true);
        cloud2Delegate.OnSingleClick += (sender) =>
        {
            // The local point is centred on the sprite, so adding half the width moves x to count
            // from the left edge. y becomes the distance down from the top edge, and invertY turns
            // it into height/2 plus the local y, a row counted from the bottom.
            Vector2 LocalPoint = go.transform.InverseTransformPoint(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos));
            Debug.Log("locaPoint: " + LocalPoint);
            LocalPoint.x += go.GetComponent<UISprite>().width / 2;
            LocalPoint.y = go.GetComponent<UISprite>().height / 2 - LocalPoint.y;
            int yy = (int)LocalPoint.y;
            if (invertY)
            {
                yy = (int)(go.GetComponent<UISprite>().height - LocalPoint.y);
            }
            Color pickedColor = backTexture.GetPixel((int)LocalPoint.x, yy);
            Debug.Log("Point: " + LocalPoint + " color: " + pickedColor.ToString());
        };
    }
}
}
