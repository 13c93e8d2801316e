/*
 * Static helpers for an NGUI scene. They extract an atlas sprite into its own texture and test its
 * transparency at a point, test collider overlap and touches, and find, show, hide or destroy
 * objects by name, searching under the "UI Root" object by default. They also count decorations
 * across DecorationLayer instances, add one to a random layer, pick random values, and swap sprite
 * names, textures and material textures. The touch helpers read UICamera.currentTouch, so they
 * need an active NGUI touch.
 */
using DG.Tweening;
using Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelneVan
{
    public static class Utility
    {
        /// <summary>
        /// Copies the sprite's atlas rectangle into a new Texture2D, which the caller owns and must
        /// destroy. Each of x, y, width and height is clamped to the range [0, texture size] on its
        /// own.
        /// </summary>
        public static Texture2D ClampTexFromAtlas(UISprite uiSprite)
        {
            UISpriteData atlasData = uiSprite.GetAtlasSprite();
            var mainTex = uiSprite.mainTexture as Texture2D;
            int wholeTexWidth = mainTex.width;
            int wholeTexHeight = mainTex.height;

            int x = Mathf.Clamp(atlasData.x, 0, wholeTexWidth);
            int y = Mathf.Clamp(atlasData.y, 0, wholeTexHeight);

            int width = Mathf.Clamp(atlasData.width, 0, wholeTexWidth);
            int height = Mathf.Clamp(atlasData.height, 0, wholeTexHeight);

            var oriPixels = mainTex.GetPixels32();
            var newPixels = new Color32[width * height];
            for (int ii = 0; ii < height; ++ii)
            {
                for (int jj = 0; jj < width; ++jj)
                {
                    // The sprite rectangle counts rows from the top, while GetPixels32 lists rows
                    // from the bottom, so both indices flip the row. Example: in a 512-pixel-tall
                    // atlas with sprite y 10 and height 20, ii 0 reads bottom-up row 501, the
                    // tenth row from the top, and writes it to row 19, the top row of the new
                    // texture.
                    int newindex = (height - 1 - ii) * width + jj;
                    int oridex = (wholeTexHeight - 1 - (y + ii)) * wholeTexWidth + (x + jj);
                    newPixels[newindex] = oriPixels[oridex];
                }
            }
            var newtex = new Texture2D(width, height);
            newtex.SetPixels32(newPixels);
            newtex.Apply();
            return newtex;
        }

        public static void ChangeLayerAndOrder(GameObject go, string layerName, int order, bool saveCurrent = true)
        {
            // The current layer and order are saved before they change, so the saved values are
            // the ones in effect before this call.
            if (saveCurrent) go.SaveCurrentLayerAndOrder();
            go.Layer(layerName);
            go.Order(order);
        }

        /// <summary>
        /// Finds name anywhere under parent, which is UI Root by default. destroyImmediate chooses
        /// DestroyImmediate over the deferred Destroy.
        /// </summary>
        public static void Destroy(string name, GameObject parent = null, bool destroyImmediate = true)
        {
            if (parent == null)
                parent = GameObject.Find("UI Root");
            GameObject go = parent.FindGameObjectByNameInAllChildren(name);
            if (destroyImmediate)
                GameObject.DestroyImmediate(go);
            else
                GameObject.Destroy(go);
        }

        /// <summary>
        /// An axis-aligned overlap test on x and y only. z is ignored, and boxes that only touch
        /// count as intersecting. Both objects need a BoxCollider.
        /// </summary>
        public static bool CheckGameObjectBoxXYIntersect(GameObject go1, GameObject go2)
        {
            Bounds b1 = go1.GetComponent<BoxCollider>().bounds;
            Bounds b2 = go2.GetComponent<BoxCollider>().bounds;

            bool case1 = b1.min.x <= b2.max.x;
            bool case2 = b1.max.x >= b2.min.x;
            bool case3 = b1.min.y <= b2.max.y;
            bool case4 = b1.max.y >= b2.min.y;

            return case1 && case2 && case3 && case4;
        }

        public static bool CheckTouchPointInBound(GameObject go)
        {
            bool isTouch = false;
            if (go == null)
                return false;
            // Collider bounds are empty while the collider is disabled or the object is inactive.
            // So the object is shown and the collider enabled for the test, and both are then put
            // back as they were.
            bool goLastActive = go.activeInHierarchy;
            go.Show();
            if (go.GetComponent<BoxCollider>())
            {
                bool isEnable = go.GetComponent<BoxCollider>().enabled;
                go.GetComponent<BoxCollider>().enabled = true;
                isTouch = go.GetComponent<BoxCollider>().ContainsPoint(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos));
                go.GetComponent<BoxCollider>().enabled = isEnable;
            }
            else
            {
                // Without a 3D BoxCollider, the BoxCollider2D is used instead.
                bool isEnable = go.GetComponent<BoxCollider2D>().enabled;
                go.GetComponent<BoxCollider2D>().enabled = true;
                isTouch = go.GetComponent<BoxCollider2D>().bounds.Contains(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos));
                go.GetComponent<BoxCollider2D>().enabled = isEnable;
            }

            if (!goLastActive)
                go.Hide();
            return isTouch;
        }

        /// <summary>
        /// Parses the last length characters of the trimmed name as an integer: "Item12" with
        /// length 2 gives 12. Convert.ToInt32 throws when those characters are not a number.
        /// </summary>
        public static int GetNumberInName(string name, int length = 1)
        {
            name = name.Trim();
            return System.Convert.ToInt32(name.Substring(name.Length - length, length));
        }

        public static bool IsUISpriteTransparentAtPoint(UISprite sprite, Vector3 locPos)
        {
            var tex = Utility.ClampTexFromAtlas(sprite);
            // locPos is relative to the sprite centre. With a 100x80 sprite and locPos (10, -20),
            // x becomes 60, y becomes 40 + 20 = 60, and yy is 80 - 60 = 20, which is height/2 plus
            // the local y, counted from the bottom.
            Vector2 LocalPoint = locPos;
            Debug.Log("locaPoint: " + LocalPoint);
            LocalPoint.x += sprite.width / 2;
            LocalPoint.y = sprite.height / 2 - LocalPoint.y;
            int yy = (int)LocalPoint.y;
            yy = (int)(sprite.height - LocalPoint.y);
            Color pickedColor = tex.GetPixel((int)LocalPoint.x, yy);
            // The extracted texture is created on every call and destroyed here once the pixel has
            // been read.
            UnityEngine.Object.Destroy(tex);
            Debug.Log("Point: " + LocalPoint + " color: " + pickedColor.ToString());

            if (pickedColor.a < 0.1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        ///<summary>
        /// change the texture of one uisprite by changing its sprite name
        ///</summary> 
        public static void ChangeUiSpriteTexture(string spriteName, string texName)
        {
            GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(spriteName).GetComponent<UISprite>().spriteName = texName;
        }
        public static void ChangeUiSpriteTexture(GameObject speite, string texName)
        {
            speite.GetComponent<UISprite>().spriteName = texName;
        }

        public static void ChangeUITexture(string texGameobjectName, string path)
        {
            GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(texGameobjectName).GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>(path);
        }
        public static GameObject WJFind(string name)
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(name);
        }
        public static bool CheckTouchPointCanDeco(GameObject maskSprite)
        {
            if (GameUtils.IsUISpriteTransparentAtPoint
                    (maskSprite.GetComponent<UISprite>(),
                    UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos)))
            { // if it's transparent, this point can not be decoration
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Gets the decos count. use the decoration layers to count all the items in this category
        /// </summary>
        /// <returns> the number of active decoration</returns>
        public static int GetDecosCount(string category, params DecorationLayer[] decorationLayers)
        {
            // With no layers, this only logs and the loop adds nothing, so the result is 0.
            if (decorationLayers.Length == 0)
            {
                Debug.Log("error, GetDecoCount() must have one param!");
            }
            int count = 0;
            foreach(var d in decorationLayers)
            {
                count += d.getDecorationsCount(category);
            }
            return count;
        }

        /// <summary>
        /// Chooses the one layer random deco. and return the created deco using itemsconfig
        /// </summary>
        public static GameObject ChooseOneLayerRandomDeco(string category, ScrollItemsConfig itemsConfig, out DecorationLayer decorationLayer, params DecorationLayer[] decorationLayers)
        {
            GameObject newDeco = null;
            DecorationLayer selectedLayer = null;
            decorationLayer = null;
            // Returns null, with decorationLayer left null, when no layers are given or the
            // category already has 100 or more decorations across all of them.
            if (decorationLayers.Length == 0)
            {
                return null;
            }
            int count = Utility.GetDecosCount(category, decorationLayers);
            if (count >= 100) 
            {
                return null;
            }
            // The integer Range excludes its upper bound, so each layer is equally likely to
            // receive the new decoration.
            var randomLayerIndex = UnityEngine.Random.Range(0, decorationLayers.Length);
            selectedLayer = decorationLayers[randomLayerIndex];
            newDeco = selectedLayer.addDecoration(itemsConfig.iconPath, itemsConfig.IconName, category: category);
            decorationLayer = selectedLayer;
            return newDeco;

        }

        /// <summary>
        /// Hide the finger scale tip.
        /// </summary>
        public static void HideFingerScaleTip()
        {
            
            // Collects every object named "DecorationLayer(Clone)" under UI Root. Whichever of
            // DecorationLayer or DecorationLayerEx sits on each object hides its finger, and an
            // object with both has both hidden.
            List<GameObject> decorations = new List<GameObject>();

            Utility.FindGameObjects("DecorationLayer(Clone)", decorations);
            foreach (var go in decorations)
            {
                var decoScript = go.GetComponent<DecorationLayer>();
                if (decoScript)
                    decoScript.hideFinger();
                var decoScriptEx = go.GetComponent<DecorationLayerEx>();
                if (decoScriptEx)
                    decoScriptEx.hideFinger();
            }

        }
        
        /// <summary>
        /// Appends to the caller's list, depth first, every descendant of rootGo (UI Root by
        /// default) whose name matches exactly. rootGo itself is not tested, and the search
        /// continues below a match.
        /// </summary>
        public static void FindGameObjects(string name, List<GameObject> gos, GameObject rootGo = null)
        {
            if (rootGo == null)
                rootGo = GameObject.Find("UI Root");
            foreach (Transform go in rootGo.transform)
            {
                
                if (go.name.Equals(name))
                    gos.Add(go.gameObject);
                Utility.FindGameObjects(name, gos, go.gameObject);
            }
        }
        /// <summary>
        /// Actives the box collider.
        /// </summary>
        public static void ActiveBoxCollider(string name, bool enable = true)
        {
            GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(name).ActiveBoxCollider(enable);
        }

        /// <summary>
        /// Picks one argument uniformly, since the integer Range excludes values.Length.
        /// </summary>
        public static T RandomChoose<T>(params T[] values)
        {
            int index = UnityEngine.Random.Range(0, values.Length);
            return values[index];

        }
        /// <summary>
        /// Returns count distinct elements in draw order. The loop ends only after count different
        /// indices have been drawn, so count must not exceed args.Length.
        /// </summary>
        public static T[] RandomChoose<T>(int count, params T[] args)
        {
            T[] ts = new T[count];

            List<int> inds = new List<int>();
            while (inds.Count < count)
            {
                var ind = UnityEngine.Random.Range(0, args.Length);
                if (!inds.Contains(ind))
                {
                    inds.Add(ind);
                }

            }
            for (int i = 0; i < count; i++)
            {
                ts[i] = args[inds[i]];
            }
            return ts;
        }

        /// <summary>
        /// Looks up baseName followed by each index from startIndex to endIndex inclusive. It shows
        /// the chooseIndex object, hides the rest, and returns null if chooseIndex is outside that
        /// range.
        /// </summary>
        public static GameObject ChooseTheRightGameobject(string baseName, int startIndex, int endIndex, int chooseIndex, bool hideOther = true)
        {
            GameObject rightOne = null;
            for (int i = startIndex; i <= endIndex; i++)
            {
                if (i == chooseIndex)
                {
                    rightOne = Extensions.Extensions.Show(GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(baseName + i));

                }
                else
                {
                    Extensions.Extensions.Hide(GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(baseName + i));
                }

            }
            return rightOne;
        }
        ///<summary>
        /// chooseMaskFormList
        ///<summary>
        public static List<GameObject> GetMaskGameobjectList(params string[] names)
        {
            var result = new List<GameObject>();
            foreach(var n in names)
            {
                var mask = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(n);
                result.Add(mask);
            }
            return result;
        }
        //<summary>
        // 获得game object 的position list
        //<summary>
        public static List<Vector3> GetMaskGameobjectPosList(List<GameObject> maskGameobjects)
        {
            // The results are world positions, in the same order as the input list.
            var result = new List<Vector3>();
            foreach(var g in maskGameobjects)
            {
                result.Add(g.transform.position);
            }
            return result;
        }




        /// <summary>
        /// 先disable mask的box collider，再把capturecamera放到maskname的地方
        /// captureCamera region
        /// 
        /// <summary>
        public static void AdjustCaptureCamera(string maskName)
        {
            var curMask = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(maskName);
            curMask.ActiveBoxCollider(false);
            GameObject captureCamera = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("CaptureCamera");
            captureCamera.transform.position = curMask.transform.position;

        }

        ///<summary>
        /// hide 给定名字的gameobject
        ///<summary>
        public static void HideGameobjects(params string[] namse)
        {
            foreach(var n in namse)
            {
               GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(n).Hide();
            }
        }
        /// <summary>
        /// Hides the gameobjects.
        /// </summary>
        public static void HideGameobjects(GameObject paent, params string[] namse)
        {
            foreach( var n in namse)
            {
                paent.FindGameObjectByNameInAllChildren(n).Hide();
            }
        }


        public static void SetCanvasMainTexture(GameObject go, string path)
        {
            Texture canvasTex2 = Resources.Load<Texture>(path);
            // The texture is loaded from Resources by path and bound to the material's "_MainTex"
            // property. SetCanvasTargetTexture does the same for "_TargetTex".
            go.GetComponent<UITexture>().material.SetTexture("_MainTex", canvasTex2);
        }

        public static void SetCanvasTargetTexture(GameObject go, string path)
        {
            Texture canvasTex2 = Resources.Load<Texture>(path);
            go.GetComponent<UITexture>().material.SetTexture("_TargetTex", canvasTex2);
        }



        ///<summary>
        /// show gameobject by giving the name
        ///<summary>
        public static GameObject Show(string name, GameObject parent = null)
        {
            if (parent == null)
            {
                parent = GameObject.Find("UI Root");
            }
            // Returns the object that was shown, found under parent or, by default, under UI Root.
            var showed = parent.FindGameObjectByNameInAllChildren(name);
            showed.Show();
            return showed;
        }
        ///<summary>
        /// create an empty panel to let the unitypnr stop belong to fade
        ///<summary>
        public static UIPanel CreateTempPnl()
        {
            // Creates a new object under UI Root whose UIPanel uses useSortingOrder with order
            // 999. The caller owns the returned panel.
            GameObject tempGo = new GameObject("emtpy panel");
            tempGo.Parent(GameObject.Find("UI Root"));
            UIPanel temPnl = tempGo.AddComponent<UIPanel>();
            temPnl.useSortingOrder = true;
            temPnl.SortingOrder(999);

            return temPnl;
        }
    }
}
