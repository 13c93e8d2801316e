/*
 * Static helpers for an NGUI scene built around a "UI Root" object. They move objects on and off
 * screen with DOTween, drag objects by touch, play scale bounces, blinks and fades, spawn or reuse
 * particle systems, and toggle shadows, colliders and guide panels. Most lookups search by name
 * under "UI Root", where anchor objects such as Screen_Top or Screen_Left mark the screen edges.
 * Timed work goes through DelayExec, which uses a DOTween sequence in place of a coroutine.
 * Several pairs rely on the GameObject extensions saving state first: MoveIn needs a saved
 * position, the Restore methods need a saved layer and order, and the drag end needs the parent
 * stored by CommonTouchBegin.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using Extensions;
using Spine.Unity;
using UnityEngine;
using Object = UnityEngine.Object;

namespace WelneVan
{
    public static class Interaction
    {
        /// <summary>
        /// Tween length in seconds for MoveIn; MoveOut and MovePanelOut use NormalMoveOutTime
        /// instead.
        /// </summary>
        public const float NormalMoveInTime = 0.5f;
        public const float NormalMoveOutTime = 0.5f;
        /// <summary>
        /// DOTween id on every PlayBounceAction sequence, so the tweens can be found with
        /// DOTween.TweensById.
        /// </summary>
        public const string BounceAnimName = "ZBounceAction";
        /// <summary>
        /// DOTween id on PlayBounceAnim2 sequences; each new call kills earlier ones by this id.
        /// </summary>
        public const string BounceAnim2 = "BounceAnim2";

        /// <summary>
        /// Loads prefab/TestMenuSp, places it at pos or at (-3,-3,0), and wires a single click to
        /// Loading(pageNumber). The object is left inactive, so the caller must activate it before
        /// it can be clicked.
        /// </summary>
        public static void AddTestButtonToPage(PageNumber pageNumber, Vector3? pos = null)
        {
            var go = Object.Instantiate(Resources.Load("prefab/TestMenuSp")) as GameObject;

            if (pos.HasValue)
            {
                go.transform.position = pos.Value;
            }
            else
            {
                go.transform.position = new Vector3(-3, -3, 0);
            }
            // Deactivating before AddComponent means the new NGUIEventDelegate does not get an
            // enabled callback until the caller shows the button.
            go.SetActive(false);
            var doc = go.AddComponent<NGUIEventDelegate>();
            doc.OnSingleClick += delegate(NGUIEventDelegate sender)
            {
                Loading(pageNumber);
            };
        }

        /// <summary>
        /// Waits delay seconds through DelayExec, then asks LoadingScene to switch to the scene
        /// that GameManager maps to pageNumber, passing "loading" and 1.0f.
        /// </summary>
        public static void Loading(PageNumber pageNumber, float delay = 0)
        {
            DelayExec(delay, () =>
            {
                LoadingScene.GotoScene(GameManager.Instance.GetSceneName(pageNumber), "loading", 1.0f);
            });
        }

        /// <summary>运动时间起点到终点 所需的时间</summary>
        public static float GetTimeOfTwoPos(Vector3 pos, Vector3 transformPosition, float speed = 1.0f)
        {
            // Travel time is distance divided by speed, e.g. 3 units at speed 1.5 gives 2 seconds;
            // a speed of 0 gives float infinity.
            var time = Vector3.Distance(pos, transformPosition) / speed;
            return time;
        }

        /// <summary>运动时间</summary>
        public static float GetTimeToOnePos(GameObject go, Vector3 toPos, float speed = 1.0f)
        {
            // Same rule as GetTimeOfTwoPos, measured from the object's current world position.
            var time = Vector3.Distance(go.transform.position, toPos) / speed;
            return time;
        }

        /// <summary>
        /// Activates go and tweens it to the position saved earlier on it, so SaveCurrentPosition
        /// or a similar save must have run first. The move lasts NormalMoveInTime after delay, and
        /// action runs when it ends. The tweener is returned so callers can add more settings or
        /// kill it.
        /// </summary>
        public static Tweener MoveIn(GameObject go, Action action, float delay = 0f, Ease ease = Ease.OutBack, bool playSound = true, bool singelPlay = true)
        {
            go.SetActive(true);

            var tweener = go.transform.DOMove(go.GetSavedPositon(), NormalMoveInTime).SetDelay(delay);
            tweener.OnComplete(() =>
            {
                if (action != null)
                {
                    action();
                }
            });

            if (playSound)
            {
                // The sound starts 0.175 s after the move begins, e.g. at 0.675 s for a delay of
                // 0.5. singelPlay picks SoundUtil.SinglePlaySound over Common.PlaySoundEffect.
                DelayExec(delay + 0.175f, () =>
                {
                    if (singelPlay)
                    {
                        SoundUtil.SinglePlaySound("Common:006");
                    }
                    else
                    {
                        Common.PlaySoundEffect("Common:006");
                    }
                });
            }
            tweener.SetEase(ease);
            // With Ease.OutBack this sets how far the object overshoots its target before it
            // settles; other eases read the field in their own way.
            tweener.easeOvershootOrAmplitude = 0.9f;
            return tweener;
        }

        /// <summary>
        /// Slides go off screen toward direction over NormalMoveOutTime after delay, then sets it
        /// active to !disable and runs action. active is applied at once, before the tween starts.
        /// </summary>
        public static void MoveOut(GameObject go, Direction direction, Action action, float delay = 0f,
            bool disable = true, bool active = true, bool playSound = false)
        {
            go.SetActive(active);
            // Objects with a UIPanel take the panel route, which measures the distance with the
            // camera rather than the edge anchors. playSound is not passed along, so no sound
            // plays on that route.
            if (go.GetComponent<UIPanel>())
            {
                MovePanelOut(go, direction, action, delay, disable);
            }
            else
            {
                if (playSound)
                {
                    DelayExec(delay + 0.05f, () => { SoundUtil.SinglePlaySound("Common:006"); });
                }
                if (action != null)
                {
                    // Both branches tween to the same target; they differ only in whether a
                    // callback runs after the active state is set.
                    go.transform.DOMove(GetOutScreenPosition(go, direction), NormalMoveOutTime).SetDelay(delay).OnComplete(() =>
                    {
                        go.SetActive(!disable);
                        action();
                    });
                }
                else
                {
                    go.transform.DOMove(GetOutScreenPosition(go, direction), NormalMoveOutTime).SetDelay(delay).OnComplete(() => go.SetActive(!disable));
                }
            }
        }

        /// <summary>
        /// Start of a drag. The original parent is stored under the "parent" key, and the object
        /// moves under the shared drag panel so it draws above its old siblings. The current
        /// position is saved for CommonTouchEndMoveBack, and a 0.1 s tween snaps the object to the
        /// touch point.
        /// </summary>
        public static void CommonTouchBegin(NGUIEventDelegate sender)
        {
            sender.SaveUserData("parent", sender.transform.parent);
            sender.transform.parent = GetOrCreateObjectDragPnl().transform;
            // Tells NGUI the widget changed parent, so it rebinds to the panel it now sits under.
            NGUITools.MarkParentAsChanged(sender.gameObject);

            sender.gameObject.SaveCurrentPosition();
            // Stops any tween still running on the object, such as a return move, so it does not
            // fight the snap.
            sender.transform.DOKill();
            sender.transform.DOMove(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), 0.1f);
        }

        public static void CommonTouchMove(NGUIEventDelegate sender)
        {
            // Kills the 0.1 s snap from CommonTouchBegin; otherwise that tween would keep
            // overwriting the position set on the next line.
            sender.transform.DOKill();
            // ScreenToWorldPoint keeps z from the touch position, which NGUI's orthographic UI
            // camera ignores for placement.
            sender.transform.position = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        }

        /// <summary>
        /// End of a failed drag. Tweens back over 0.2 s to the position saved in CommonTouchBegin,
        /// and only then restores the stored parent. It re-enables the BoxCollider, so a collider
        /// turned off during the drag takes touches again, and runs callback last.
        /// </summary>
        public static void CommonTouchEndMoveBack(NGUIEventDelegate sender, Action callback)
        {
            sender.transform.DOMove(sender.gameObject.GetSavedPositon(), 0.2f).OnComplete(() =>
            {
                sender.transform.parent = sender.GetUserData("parent") as Transform;
                sender.gameObject.GetComponent<BoxCollider>().enabled = true;
                NGUITools.MarkParentAsChanged(sender.gameObject);
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Raises a MeshRenderer-based object, such as a Spine skeleton, to the given sorting layer
        /// and order. The old values are saved first so RestoreGameObjectToDefaultLevel can undo
        /// it. Objects without a MeshRenderer are left untouched and nothing is saved.
        /// </summary>
        public static void SetGameObjectToHighLevel(GameObject go, string sortingLayer, int sortingOrder)
        {
            var rs = go.GetComponent<MeshRenderer>();
            if (rs)
            {
                go.SaveCurrentLayerAndOrder();
                rs.sortingLayerName = sortingLayer;
                rs.sortingOrder = sortingOrder;
            }
        }

        /// <summary>
        /// Restores only when a MeshRenderer exists, which mirrors the check in
        /// SetGameObjectToHighLevel.
        /// </summary>
        public static void RestoreGameObjectToDefaultLevel(GameObject go)
        {
            var rs = go.GetComponent<MeshRenderer>();
            if (rs)
            {
                go.RestoreSavedLayerAndOrder();
            }
        }

        public static void SetPnlOutScreen(GameObject pnl, Direction direction)
        {
            // Places the panel at its off-screen spot at once, without a tween, e.g. to set it up
            // before MovePanelOut or a move back in.
            pnl.transform.position = GetPnlOutScreenPos(pnl, direction);
        }

        /// <summary>
        /// Tweens a panel to GetPnlOutScreenPos over NormalMoveOutTime after delay. At the end it
        /// sets the panel active to !disable and runs callback. The sound uses SoundUtil's own
        /// delay, separate from the tween.
        /// </summary>
        public static void MovePanelOut(GameObject pnl, Direction direction, Action callback, float delay = 0f, bool disable = true,
            bool playSound = false)
        {
            var targetPos = GetPnlOutScreenPos(pnl, direction);
            pnl.transform.DOMove(targetPos, NormalMoveOutTime).SetDelay(delay).OnComplete(() =>
            {
                pnl.SetActive(!disable);
                if (callback != null)
                {
                    callback();
                }
            });
            if (playSound)
            {
                SoundUtil.DelayPlaySound("Common:006", delay);
            }
        }

        /// <summary>
        /// Saves the current layer and order on every call, even when no SkeletonAnimation is
        /// present. An empty layerName becomes "default", and only a Spine renderer gets the new
        /// layer and order.
        /// </summary>
        public static void ChangeShowLevel(GameObject go, string layerName = "", int orderInLayer = 100)
        {
            go.SaveCurrentLayerAndOrder();
            var spine = go.GetComponent<SkeletonAnimation>();
            if (string.IsNullOrEmpty(layerName))
            {
                layerName = "default";
            }
            if (spine)
            {
                var meshRenderer = spine.GetComponent<MeshRenderer>();
                meshRenderer.sortingLayerName = layerName;
                meshRenderer.sortingOrder = orderInLayer;
            }
        }

        public static void RestorShowLevel(GameObject go)
        {
            // Puts back whatever the last save stored, so call it only after ChangeShowLevel or
            // SetGameObjectToHighLevel has saved.
            go.RestoreSavedLayerAndOrder();
        }

        /// <summary>
        /// Works out a panel's off-screen target by converting the screen point at twice the screen
        /// width to world space and shifting the panel's x by that world x. Right adds it and Left
        /// subtracts it; y and z stay the same. Up, Down and any other direction return
        /// Vector3.zero.
        /// </summary>
        public static Vector3 GetPnlOutScreenPos(GameObject pnl, Direction direction)
        {
            Vector3 targetPos = Vector3.zero;
            switch (direction)
            {
                case Direction.Right:
                    // Example: if this screen point maps to world x 2.7, a panel at x 0.5 moves to
                    // x 3.2.
                    var realRightPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 2, 0, 0));
                    var screenRightPos = GetScreenRight().transform.position;
                    targetPos = new Vector3(pnl.transform.position.x + realRightPos.x, pnl.transform.position.y,
                        pnl.transform.position.z);
                    break;
                case Direction.Left:
                    var screenLeftPos = GetScreenLeft().transform.position;
                    var realLeftPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 2, 0, 0));
                    targetPos = new Vector3(pnl.transform.position.x - realLeftPos.x, pnl.transform.position.y,
                        pnl.transform.position.z);
                    break;
            }
            return targetPos;
        }

        public static void SetObjectOutScreen(GameObject go, Direction direction, bool enable = false)
        {
            go.transform.position = GetOutScreenPosition(go, direction);
            go.SetActive(enable);
        }

        /// <summary>
        /// Returns a point just past one screen edge, found from the edge anchor objects under UI
        /// Root. The object's size along the axis is added so its whole body clears the edge. For
        /// Up, top anchor y 1.0 plus a sprite height of 0.26 gives y 1.26, with x and z kept. Any
        /// direction not handled returns the zero vector.
        /// </summary>
        public static Vector3 GetOutScreenPosition(GameObject go, Direction direction)
        {
            switch (direction)
            {
                case Direction.Up:
                    var top = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Top").transform.position;
                    var spriteHeight = Vector3.zero;
                    if (go.GetComponent<UISprite>() != null)
                    {
                        // int height × localScale.y × lossyScale gives a vector, and only its y is
                        // read below. The effective size is height × localScale.y × lossyScale.y,
                        // e.g. 100 × 1 × 0.0026 = 0.26.
                        spriteHeight = go.GetComponent<UISprite>().height * go.transform.localScale.y * go.transform.lossyScale;
                    }
                    else if (go.GetComponent<SkeletonAnimation>() != null)
                    {
                        // For Spine objects the renderer bounds are already in world units, so no
                        // scale is applied.
                        spriteHeight = go.GetComponent<MeshRenderer>().bounds.size;
                    }
                    else if (go.GetComponent<UITexture>() != null)
                    {
                        spriteHeight = go.GetComponent<UITexture>().height * go.transform.localScale.y * go.transform.lossyScale;
                    }

                    // If no known widget gave a size, the MeshFilter mesh bounds are used. That
                    // path requires a MeshFilter on the object.
                    if (spriteHeight.y <= 0)
                    {
                        spriteHeight = go.GetComponent<MeshFilter>().mesh.bounds.size * go.transform.localScale.y;
                    }

                    return new Vector3(go.transform.position.x, top.y + spriteHeight.y, go.transform.position.z);
                case Direction.Down:
                    var bottom =
                        GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Bottom").transform.position;
                    var spriteHeight2 = Vector3.zero;

                    if (go.GetComponent<UISprite>() != null)
                    {
                        spriteHeight2 = go.GetComponent<UISprite>().height * go.transform.localScale.y * go.transform.lossyScale;
                    }
                    else if (go.GetComponent<SkeletonAnimation>() != null)
                    {
                        spriteHeight2 = go.GetComponent<MeshRenderer>().bounds.size;
                    }
                    else if (go.GetComponent<UITexture>() != null)
                    {
                        spriteHeight2 = go.GetComponent<UITexture>().height * go.transform.localScale.y * go.transform.lossyScale;
                    }

                    if (spriteHeight2.y <= 0)
                    {
                        spriteHeight2 = go.GetComponent<MeshFilter>().mesh.bounds.size * go.transform.localScale.y;
                    }
                    // Down mirrors Up: the height is subtracted from the bottom anchor so the
                    // object sits wholly below it.
                    return new Vector3(go.transform.position.x, bottom.y - spriteHeight2.y, go.transform.position.z);
                case Direction.Left:
                    var left = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Left").transform.position;
                    var spriteWidth = Vector3.zero;

                    if (go.GetComponent<UISprite>() != null)
                    {
                        spriteWidth = go.GetComponent<UISprite>().width * go.transform.localScale.x * go.transform.lossyScale;
                    }
                    else if (go.GetComponent<SkeletonAnimation>() != null)
                    {
                        spriteWidth = go.GetComponent<MeshRenderer>().bounds.size;
                    }
                    else if (go.GetComponent<UITexture>() != null)
                    {
                        spriteWidth = go.GetComponent<UITexture>().width * go.transform.localScale.x * go.transform.lossyScale;
                    }

                    // Horizontal cases use width and localScale.x, and the fallback reads the mesh
                    // bounds' x.
                    if (spriteWidth.x <= 0)
                    {
                        spriteWidth = go.GetComponent<MeshFilter>().mesh.bounds.size * go.transform.localScale.x;
                    }

                    // Left subtracts the width from the left anchor's x; Right adds it to the
                    // right anchor's x. y and z stay the same.
                    return new Vector3(left.x - spriteWidth.x, go.transform.position.y, go.transform.position.z);
                case Direction.Right:
                    var right = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Right").transform.position;
                    var spriteWidth2 = Vector3.zero;

                    if (go.GetComponent<UISprite>() != null)
                    {
                        spriteWidth2 = go.GetComponent<UISprite>().width * go.transform.localScale.x * go.transform.lossyScale;
                    }
                    else if (go.GetComponent<SkeletonAnimation>() != null)
                    {
                        spriteWidth2 = go.GetComponent<MeshRenderer>().bounds.size;
                    }
                    else if (go.GetComponent<UITexture>() != null)
                    {
                        spriteWidth2 = go.GetComponent<UITexture>().width * go.transform.localScale.x * go.transform.lossyScale;
                    }

                    if (spriteWidth2.x <= 0)
                    {
                        spriteWidth2 = go.GetComponent<MeshFilter>().mesh.bounds.size * go.transform.localScale.x;
                    }

                    return new Vector3(right.x + spriteWidth2.x, go.transform.position.y, go.transform.position.z);
            }

            return default(Vector3);
        }

        /// <summary>
        /// World-size estimate of a UISprite: pixel size × local scale × lossy scale on each axis.
        /// Width 200, localScale.x 1 and lossyScale.x 0.005 give 1.0; z is always 0.
        /// </summary>
        public static Vector3 GetUISpriteSize(GameObject go)
        {
            var w = go.GetComponent<UISprite>().width;
            var h = go.GetComponent<UISprite>().height;
            var yScale = go.transform.localScale.y;
            var xScale = go.transform.localScale.x;
            var lossyScale = go.transform.lossyScale;
            return new Vector3(w * xScale * lossyScale.x, h * yScale * lossyScale.y, 0);
        }

        /// <summary>
        /// Same as GetUISpriteSize with width and height first scaled by xTimes and yTimes, e.g.
        /// xTimes 0.5 halves the x result.
        /// </summary>
        public static Vector3 GetUISpriteSizePlusNTimes(GameObject go, float xTimes, float yTimes)
        {
            var w = go.GetComponent<UISprite>().width * xTimes;
            var h = go.GetComponent<UISprite>().height * yTimes;
            var yScale = go.transform.localScale.y;
            var xScale = go.transform.localScale.x;
            var lossyScale = go.transform.lossyScale;
            return new Vector3(w * xScale * lossyScale.x, h * yScale * lossyScale.y, 0);
        }

        /// <summary>
        /// Moves only the world x and keeps y and z; the Transform overload below does the work.
        /// </summary>
        public static void ChangePositionX(GameObject go, float x)
        {
            ChangePositionX(go.transform, x);
        }

        public static void ChangePositionX(Transform trans, float x)
        {
            trans.position = new Vector3(x, trans.position.y, trans.position.z);
        }

        public static void ChangePositionY(GameObject go, float y)
        {
            ChangePositionY(go.transform, y);
        }

        public static void ChangePositionY(Transform trans, float y)
        {
            trans.position = new Vector3(trans.position.x, y, trans.position.z);
        }

        /// <summary>
        /// Copies a RenderTexture into a new ARGB32 Texture2D without mipmaps. It returns null for
        /// a null input. When writeToPath is set, the PNG is written to persistentDataPath + path
        /// by plain string concatenation, so path should start with a separator.
        /// </summary>
        public static Texture2D getTexture2D(RenderTexture renderTex, bool writeToPath = false, string path = "")
        {
            if (renderTex == null)
            {
                return null;
            }
            int width = renderTex.width;
            int height = renderTex.height;

            var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            // ReadPixels reads from whatever RenderTexture is active, so it has to be set first;
            // it is left active afterwards.
            RenderTexture.active = renderTex;
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            // Apply uploads the read pixels to the GPU; without it the texture's GPU copy keeps
            // its old content.
            tex.Apply();

            if (writeToPath)
            {
                var bytes = tex.EncodeToPNG();
                System.IO.File.WriteAllBytes(Application.persistentDataPath + path, bytes);
            }
            return tex;
        }

        /// <summary>
        /// Returns null when the file is missing. Otherwise it decodes the file bytes into a
        /// texture.
        /// </summary>
        public static Texture2D GetTexture(string filePath)
        {
            if (System.IO.File.Exists(filePath))
            {
                byte[] bytes = System.IO.File.ReadAllBytes(filePath);
                // The 2×2 size is a placeholder; LoadImage resizes the texture to the decoded
                // image.
                var texture2D = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                texture2D.LoadImage(bytes);
                return texture2D;
            }
            return null;
        }

        /// <summary>
        /// After delay, activates the object and grows it from minScale (default 0.2, 0.2, 1) to
        /// the scale it had when the tween began. Example: a (1,1,1) object starts at (0.2,0.2,1)
        /// and ends at (1,1,1) after duration seconds.
        /// </summary>
        public static void ShowThing(GameObject gameObject, float duration, float delay, Vector3? minScale = null, float minAlpa = 0.2f)
        {
            if (!minScale.HasValue)
                minScale = new Vector3(0.2f, 0.2f, 1);

            float initPos = gameObject.transform.position.z; // 当前位置

            DelayExec(delay, () =>
            {
                gameObject.SetActive(true);
                // From() makes the given value the start, and the current scale becomes the end.
                gameObject.transform.DOScale(minScale.Value, duration).From();
            });
        }

        public static void PlayShakeAnim(GameObject go, float time = 1f, int vibrato = 16)
        {
            // Shake strength per axis, so the object moves about twice as far vertically as
            // horizontally; z is not shaken.
            var moveToRight = new Vector3(10f, 20f, 0f);
            go.transform.DOShakePosition(time, moveToRight, vibrato);
        }

        /// <summary>
        /// 背景弹跳动画
        /// </summary>
        /// <param name="repeatTimes">repeat times , minus one for infinite</param>
        public static Sequence PlayBounceAction(GameObject go, int repeatTimes = -1, float firstDealy = 0,
            bool playSound = false)
        {
            // A null object yields null rather than a sequence.
            if (go == null)
            {
                return null;
            }

            // If a bounce tween already exists and the first one found is playing backwards, no
            // new bounce starts and null is returned.
            var list = DOTween.TweensById(BounceAnimName);
            if (list != null && list.Count >= 1)
            {
                if (list[0].isBackwards)
                {
                    return null;
                }
            }

            // The scale saved here is restored in OnKill, so a killed bounce never leaves the
            // object squashed.
            go.SaveCurrentLocalScale();

            var scale = go.transform.localScale;

            var sequence = DOTween.Sequence();

            sequence.AppendCallback(() =>
            {
                if (playSound)
                {
                }
            });
            sequence.SetDelay(firstDealy);
            // One bounce is four 0.15 s steps (0.8×, 1.1×, 0.9×, 1×) then a 3 s pause, so one loop
            // lasts 3.6 s. For a base scale of 2 the steps go 1.6, 2.2, 1.8, 2.0.
            sequence.Append(go.transform.DOScale(0.8f * scale, 0.15f));
            sequence.Append(go.transform.DOScale(1.1f * scale, 0.15f));
            sequence.Append(go.transform.DOScale(0.9f * scale, 0.15f));
            sequence.Append(go.transform.DOScale(1f * scale, 0.15f));
            sequence.AppendInterval(3f);
            // A repeatTimes of -1 loops forever, so OnComplete never fires and only a kill ends
            // the bounce.
            sequence.SetLoops(repeatTimes);
            sequence.OnComplete(() =>
            {
                sequence.Kill();
            });
            sequence.OnKill(() =>
                {
                    if (go.ContainsSavedLocalScale())
                    {
                        var localScale = go.GetSavedLocalScale();
                        go.transform.localScale = localScale;
                    }
                });
            sequence.SetId(BounceAnimName);

            return sequence;
        }

        /// <summary>
        /// Plays one squash-and-stretch wobble of six 0.15 s steps (0.9 s in all), opposite on x
        /// and y and easing back to the base scale. z never changes.
        /// </summary>
        public static Sequence PlayBounceAnim2(GameObject go, float firstDelay)
        {
            var sequence = DOTween.Sequence();
            // Kill runs before the scale is read. The killed wobble's OnKill puts its saved base
            // scale back, so the new wobble starts from the true base and not from a mid-wobble
            // scale. The new sequence has no id yet, so this kill does not reach it.
            DOTween.Kill(BounceAnim2);
            var scale = go.transform.localScale;

            sequence.SetDelay(firstDelay);
            sequence.Append(go.transform.DOScale(new Vector3(scale.x * 1.1f, scale.y * 0.9f, scale.z), 0.15f));
            sequence.Append(go.transform.DOScale(new Vector3(scale.x * 0.88f, scale.y * 1.03f, scale.z), 0.15f));
            sequence.Append(go.transform.DOScale(new Vector3(scale.x * 1.06f, scale.y * 0.93f, scale.z), 0.15f));
            sequence.Append(go.transform.DOScale(new Vector3(scale.x * 0.93f, scale.y * 1.015f, scale.z), 0.15f));
            sequence.Append(go.transform.DOScale(new Vector3(scale.x * 1.03f, scale.y * 0.97f, scale.z), 0.15f));
            sequence.Append(go.transform.DOScale(new Vector3(scale.x * 1f, scale.y * 1f, scale.z), 0.15f));
            sequence.OnKill(() =>
            {
                // Restores the captured base scale when the wobble is killed, including when it is
                // cut short by the next call.
                go.transform.localScale = scale;
            });
            sequence.SetId(BounceAnim2);

            return sequence;
        }

        /// <summary>
        /// 箭头闪烁提示
        /// </summary>
        /// <param name="tipCount"> 提示次数</param>
        /// <param name="interval">间隔防止 可见的时间</param>
        public static Sequence PlayArrowBlinkTip(GameObject go, int tipCount = 3, float interval = 6)
        {
            // Each loop fades the sprite in and out three times at 0.4 s per fade (2.4 s), then
            // stays invisible for interval seconds. With the default 6 s interval the cycle
            // repeats every 8.4 s.
            var blink_duration = 0.4f;
            go.SetActive(true);
            var sequence = DOTween.Sequence();

            var sp = go.GetComponent<UISprite>();
            // The sprite starts fully transparent, so the first fade goes from 0 to 1.
            sp.color = sp.color.SetColorTransparent();

            sequence.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 1, blink_duration));
            sequence.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 0, blink_duration));

            sequence.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 1, blink_duration));
            sequence.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 0, blink_duration));
            sequence.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 1, blink_duration));

            sequence.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 0, blink_duration));

            sequence.AppendInterval(interval);

            // Loops forever; the caller must keep the returned sequence and kill it to stop the
            // blink.
            sequence.SetLoops(-1);
            return sequence;
        }

        /// <summary>
        /// Converts the sprite's position to screen space, shifts it by xTimes × width ×
        /// localScale.x and yTimes × height × localScale.y, and converts back. Example: width 100,
        /// scale 1 and xTimes 0.5 gives a point 50 screen units to the right. go is not read.
        /// </summary>
        public static Vector3 GetPositionOfDistanceNTimesSpriteSize(GameObject go, UISprite sp, float xTimes, float yTimes)
        {
            var plainFluidaLoc = UICamera.mainCamera.WorldToScreenPoint(sp.transform.position);
            Vector3 result = new Vector3(xTimes * sp.width * sp.transform.localScale.x, yTimes * sp.height * sp.transform.localScale.y, 0);
            return UICamera.mainCamera.ScreenToWorldPoint(plainFluidaLoc + result);
        }

        /// <summary>
        /// Timer built on DOTween: an interval of delay seconds, then a callback that runs action
        /// and kills the sequence. It follows DOTween's time scale and pauses, and action must not
        /// be null.
        /// </summary>
        public static void DelayExec(float delay, Action action)
        {
            var sq = DOTween.Sequence();
            sq.AppendInterval(delay);
            sq.AppendCallback(() =>
            {
                action();
                sq.Kill();
            });
        }

        /// <summary>
        /// Activates the widget, makes it transparent at once, then after delay fades alpha to 1
        /// over duration. The object must carry a UIWidget such as a UISprite or UILabel.
        /// </summary>
        public static void FadeIn(GameObject go, float duration, float delay = 0)
        {
            go.SetActive(true);
            var sp = go.GetComponent<UIWidget>();
            sp.color = sp.color.SetColorTransparent();

            var sq = DOTween.Sequence();
            sq.AppendInterval(delay);
            sq.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 1f, duration));
        }

        /// <summary>
        /// Fades the widget's alpha to 0 after delay but leaves the object active; callers who want
        /// it hidden must deactivate it themselves.
        /// </summary>
        public static void FadeOut(GameObject go, float duration, float delay = 0)
        {
            var sp = go.GetComponent<UIWidget>();
            var sq = DOTween.Sequence();
            sq.AppendInterval(delay);
            sq.Append(DOTween.ToAlpha(() => sp.color, x => sp.color = x, 0f, duration));
        }

        public static ParticleSystem PlayRandomParticle(GameObject parent = null, Vector3? pos = null, params string[] names)
        {
            // Random.Range with ints excludes the upper bound, so each name is equally likely. An
            // empty names array makes the lookup below throw.
            var index = UnityEngine.Random.Range(0, names.Length);
            return PlayParticle(names[index], parent, pos);
        }

        /// <summary>
        /// Plays the named particle at the world position of the anchor called posName under UI
        /// Root, without auto-destruction.
        /// </summary>
        public static void PlayParticle(string name, string posName, GameObject parent = null)
        {
            var pos = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(posName).transform.position;
            PlayParticle(name, parent, pos, false);
        }

        /// <summary>
        /// play by name , path is @"Particles/" + name
        /// </summary>
        public static ParticleSystem PlayParticle(string name, GameObject parent = null, Vector3? pos = null, bool autoDestroy = false)
        {
            ParticleSystem particle;
            // If an object with this name already exists under UI Root and holds a ParticleSystem,
            // it is reused instead of a new instance being made.
            var go = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(name);
            if (go == null || go.GetComponentInChildren<ParticleSystem>() == null)
            {
                if (parent == null)
                {
                    // New particles default to the shared particle panel, created on demand.
                    parent = GetOrCreateParticlePnl();
                }
                particle = WJUtils.InstantiatePrefab("Particles/" + name, parent).GetComponent<ParticleSystem>();
                // New instances draw on the "anime" sorting layer at order 998, and their
                // transform is reset so they sit at the parent's origin unless pos moves them.
                particle.GetComponent<Renderer>().sortingOrder = 998;
                particle.GetComponent<Renderer>().sortingLayerName = "anime";
                particle.gameObject.ResetTransform();
                if (autoDestroy)
                {
                    particle.gameObject.AddComponent<ParticleAutoDestruction>();
                }
            }
            else
            {
                particle = go.GetComponentInChildren<ParticleSystem>();
                particle.gameObject.SetActive(true);
                // Reused particles change their shared material's render queue, which affects
                // every renderer that uses that material.
                particle.GetComponent<Renderer>().sharedMaterial.renderQueue = 5000;
            }
            // pos is applied after either path, so it overrides the reset transform of a new
            // instance.
            if (pos.HasValue)
            {
                particle.transform.position = pos.Value;
            }
            particle.Play();
            return particle;
        }

        /// <summary>
        /// Plays the particle, then after duration stops it and destroys the ParticleSystem
        /// component. Object.Destroy on a component removes that component only, so the GameObject
        /// stays in the scene.
        /// </summary>
        public static ParticleSystem PlaySceneEndParticle(string name, float duration, GameObject parent = null, Vector3? pos = null)
        {
            var particle = PlayParticle(name, parent, pos);
            DelayExec(duration, () =>
            {
                particle.Stop();
                Object.Destroy(particle);
            });
            return particle;
        }

        /// <summary>
        /// Delays a normal PlayParticle call; nothing is returned, because the particle does not
        /// exist until the delay ends.
        /// </summary>
        public static void PlayParticle(string name, float delay, GameObject parent = null, Vector3? pos = null)
        {
            DelayExec(delay, () => { PlayParticle(name, parent, pos); });
        }

        /// <summary>
        /// 装载拖动界面的panel
        /// </summary>
        public static GameObject GetOrCreateObjectDragPnl()
        {
            // Finds or makes the drag panel under UI Root/Screen_Center. The rename lets later
            // name lookups find the same instance, so only one such panel is kept.
            var pnl = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("ObjectDragPnl");
            if (pnl == null)
            {
                pnl = Common.InstantiateDump("prefab/ObjectDragPnl", GameObject.Find("UI Root/Screen_Center"), true);
                pnl.name = "ObjectDragPnl";
            }
            return pnl;
        }

        public static GameObject GetOrCreateParticlePnl()
        {
            // Same find-or-create rule as the drag panel, for the panel that holds spawned
            // particles.
            var pnl = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("ParticlePnl");
            if (pnl == null)
            {
                pnl = Common.InstantiateDump("prefab/ParticlePnl", GameObject.Find("UI Root/Screen_Center"), true);
                pnl.name = "ParticlePnl";
            }
            return pnl;
        }

        /// <summary>
        /// 在 最顶层 生成一个手指引导pnl
        /// </summary>
        public static GameObject GetOrCreateFingerTipPnl()
        {
            // Same find-or-create rule, loading the finger-guide panel from UI/P008/FingerTipPnl.
            var pnl = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("FingerTipPnl");
            if (pnl == null)
            {
                pnl = Common.InstantiateDump("UI/P008/FingerTipPnl", GameObject.Find("UI Root/Screen_Center"), true);
                pnl.name = "FingerTipPnl";
            }
            return pnl;
        }

        /// <summary>
        /// Creates an empty anchor under Screen_Right at local offset (-64, 27, 0) the first time;
        /// later calls find it by name.
        /// </summary>
        public static GameObject GetOrCreateUiFingerStartGameobject()
        {
            var topPnl = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("UIFingerTipStart");
            if (topPnl == null)
            {
                topPnl = new GameObject("UIFingerTipStart");
                topPnl.transform.parent = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Right").transform;
                topPnl.transform.localPosition = new Vector3(-64, 27, 0f);
            }
            return topPnl;
        }

        public static GameObject GetTopPnlOrNull()
        {
            // Looks up the finger-guide panel without creating it, so the result can be null.
            var topPnl = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("FingerTipPnl");
            return topPnl;
        }

        /// <summary>
        /// 获取 屏幕底部GameObject对象
        /// </summary>
        public static GameObject GetScreenBottom()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Bottom");
        }

        /// <summary>
        /// 获取屏幕顶部GameObject对象
        /// </summary>
        public static GameObject GetScreenTop()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Top");
        }

        /// <summary>
        /// 获取屏幕左侧GameObject对象
        /// </summary>
        public static GameObject GetScreenLeft()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Left");
        }

        /// <summary>
        /// 获取屏幕右侧GameObject对象
        /// </summary>
        public static GameObject GetScreenRight()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Right");
        }

        /// <summary>
        /// 获取屏幕中间GameObject对象
        /// </summary>
        public static GameObject GetScreenCenter()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_Center");
        }

        public static GameObject GetScreenBottomLeft()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_BottomLeft");
        }

        public static GameObject GetScreenBottomRight()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_BottomRight");
        }

        public static GameObject GetScreenTopLeft()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_TopLeft");
        }

        public static GameObject GetScreenTopRight()
        {
            return GameObject.Find("UI Root").FindGameObjectByNameInAllChildren("Screen_TopRight");
        }

        /// <summary>
        /// Returns false if any of the sprite's four world corners falls past the screen anchors.
        /// Corner 0 is checked against the bottom-left anchor (x and y must not be smaller) and
        /// corner 1 against the top-left anchor (x not smaller, y not larger). Corner 2 must not
        /// exceed the top-right anchor on either axis, and corner 3 must not pass the bottom-right
        /// anchor (x not larger, y not smaller).
        /// </summary>
        public static bool CheckUISpriteInScreen(GameObject go)
        {
            var spr = go.GetComponent<UISprite>();
            var list = spr.worldCorners;
            var topLeft = list[0];
            var topRight = list[1];
            var bottomRight = list[2];
            var bottomLeft = list[3];

            var screenBottomLeft = GetScreenBottomLeft().transform.position;
            var screenTopLeft = GetScreenTopLeft().transform.position;
            var screenTopRight = GetScreenTopRight().transform.position;
            var screenBottomRight = GetScreenBottomRight().transform.position;

            if (topLeft.x < screenBottomLeft.x || topLeft.y < screenBottomLeft.y)
            {
                return false;
            }

            if (topRight.x < screenTopLeft.x || topRight.y > screenTopLeft.y)
            {

                return false;
            }

            if (bottomRight.x > screenTopRight.x || bottomRight.y > screenTopRight.y)
            {

                return false;
            }

            if (bottomLeft.x > screenBottomRight.x || bottomLeft.y < screenBottomRight.y)
            {

                return false;
            }

            return true;
        }

        public static void SetEnable(NGUIEventDelegate sender, bool flag)
        {
            SetEnable(sender.gameObject, flag);
        }

        public static void SetEnable(GameObject go, bool flag = true)
        {
            // Touch input depends on the BoxCollider, so the object must have one; this is what
            // the Disable/EnableTouch wrappers toggle.
            go.GetComponent<BoxCollider>().enabled = flag;
        }

        /// <summary>
        /// Searches the given parent, or UI Root when none is given, and the object must exist.
        /// </summary>
        public static void SetActive(string name, bool enable = true, GameObject parent = null)
        {
            GameObject go;
            if (parent == null)
            {
                go = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(name);
            }
            else
            {
                go = parent.FindGameObjectByNameInAllChildren(name);
            }
            go.SetActive(enable);
        }

        public static void DisableTouch(NGUIEventDelegate sender)
        {
            SetEnable(sender.gameObject, false);
        }

        public static void EnableTouch(NGUIEventDelegate sender)
        {
            SetEnable(sender.gameObject, true);
        }

        /// <summary>
        /// 处理 go 影子
        /// </summary>
        public static void DealShadow(GameObject mat, bool enable)
        {
            // Toggles the shadow named like mat plus "_s", looking both among mat's children and
            // among its siblings. The name test ignores case, but EndsWith("_s") does not. For mat
            // "Apple", "apple_s" matches and "Apple_S" does not.
            foreach (Transform section in mat.transform)
            {
                if (section.name.EndsWith("_s") && section.name.ToLower().Equals(mat.name.ToLower() + "_s"))
                {
                    section.gameObject.SetActive(enable);
                }
            }

            // Parent() must not return null here, or the sibling loop fails; DealShadowInSameLayer
            // is the variant that checks for a missing parent.
            foreach (Transform section in mat.Parent().transform)
            {
                if (section.name.EndsWith("_s") && section.name.ToLower().Equals(mat.name.ToLower() + "_s"))
                {
                    section.gameObject.SetActive(enable);
                }
            }
        }

        /// <summary>
        /// Toggles every sibling whose name ends in "_s" and contains go's name, e.g. "Cup" matches
        /// both "Cup_s" and "BigCup_s". It does nothing for an object without a parent.
        /// </summary>
        public static void DealShadowInSameLayer(GameObject go, bool enable)
        {
            var name = go.name;
            if (go.Parent() == null)
            {
                return;
            }
            foreach (Transform section in go.Parent().transform)
            {
                if (section.name.EndsWith("_s") && section.name.Contains(go.name))
                {
                    section.gameObject.SetActive(enable);
                }
            }
        }

        public static void DealShadowInChild(GameObject go, bool enable)
        {
            // Only the part before the first underscore is used, so "Cup_01" looks for children
            // such as "Cup_s" or "Cup_02_s".
            var name = go.name.Split('_')[0];
            foreach (Transform section in go.transform)
            {
                if (section.name.Contains(name) && section.name.EndsWith("_s"))
                {
                    section.gameObject.SetActive(enable);
                }
            }
        }

        /// <summary>
        /// Toggles every direct child whose name ends in "_s"; grandchildren are not visited.
        /// </summary>
        public static void DealPanelChildShadow(GameObject pnl, bool enable)
        {
            foreach (Transform section in pnl.transform)
            {
                if (section.name.EndsWith("_s"))
                {
                    section.gameObject.SetActive(enable);
                }
            }
        }

        public static void EndThisTouch()
        {
            // Has NGUI treat the current touch as released, ending the press or drag in progress.
            // UICamera.current must be set, as it is inside an NGUI event.
            UICamera.current.ProcessTouch(false, true);
        }

        /// <summary>
        /// 关闭手指引导与 新手指引导
        /// </summary>
        public static void HideFingerTipPanel()
        {
            // Unity's bool conversion on the lookup result treats both a missing and a destroyed
            // panel as false.
            var topPnl = GetTopPnlOrNull();
            if (topPnl)
            {
                topPnl.SetActive(false);
            }
        }

        /// <summary>
        /// 打开手指引导与 新手指引导
        /// </summary>
        public static void ShowFingerTipPanel()
        {
            var topPnl = GetTopPnlOrNull();
            if (topPnl)
            {
                topPnl.SetActive(true);
            }
        }

        /// <summary>
        /// Returns true if any name needs pet tips. The loop does not stop early, so
        /// isNeedShowPettips runs for every name; an empty list returns false.
        /// </summary>
        public static bool CheckPetNeed(Pettips pettips, params string[] names)
        {
            bool flag = false;
            for (int i = 0; i < names.Length; i++)
            {
                var name = names[i];
                if (pettips.isNeedShowPettips(name))
                {
                    flag = true;
                }
            }
            return flag;
        }

        public static void Hide(string name, GameObject parent = null)
        {
            if (parent == null)
            {
                parent = GameObject.Find("UI Root");
            }
            // The object must exist under the search root, or the Hide call fails. HideGracefully
            // is the variant that checks for null first.
            parent.FindGameObjectByNameInAllChildren(name).Hide();
        }

        /// <summary>
        /// 以淡出形式隐藏物体
        /// </summary>
        public static void HideGracefully(string name)
        {
            // A missing object is skipped quietly.
            var go = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(name);
            if (go)
            {
                go.Hide();
            }
        }

        /// <summary>
        /// 淡入显示物体
        /// </summary>
        public static void ShowGracefully(string name)
        {
            var go = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(name);
            if (go)
            {
                go.Show();
            }
        }

        public static void HideParticle(string name)
        {
            var go = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(name);
            // Deactivates without a null check, so the named object must exist.
            go.SetActive(false);
        }

        public static void ShowHidedParticle(string name)
        {
            var go = GameObject.Find("UI Root").FindGameObjectByNameInAllChildren(name);
            if (go)
            {
                // The object is not reactivated here; bringing it back depends on
                // RestoreSavedParent and the parent it saved.
                go.RestoreSavedParent(true);
            }
        }
    }
}
