/*
 * Shows and stops finger hint animations in the UI. Each tip is found by a fixed object name
 * anywhere under UI Root and reused. When absent, it is instantiated under the finger tip panel
 * and given that name, so repeated calls drive one object per name. All move tip overloads end in
 * the Vector3 version, and the UI move tip adds an optional play-once check stored as global data
 * under a key. Stop methods find the tip by the same name and destroy it.
 */
using Extensions;
using UnityEngine;

namespace WelneVan {
    public static class TipUtil {
        /// <summary>
        /// Looping click hint with no start delay and a restart delay of 6. A call with only a
        /// position resolves to this overload, because C# prefers the candidate that needs no
        /// default arguments.
        /// </summary>
        public static GameObject PlayFingerClickTip(Vector3 position) {
            var fingerTipGameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "FingerClickTip");
            var tipPanel = Interaction.GetOrCreateFingerTipPnl();
            if (fingerTipGameObject == null) {
                fingerTipGameObject = Common.InstantiateDump("UI/P008/FingerClickTip", tipPanel);
                Vector3 scale = fingerTipGameObject.transform.localScale;
                fingerTipGameObject.transform.localScale = scale;
                fingerTipGameObject.name = "FingerClickTip";
            }

            var fingerTip = fingerTipGameObject.GetComponent<FingerClickTip>();
            fingerTip.startDelay = 0;
            fingerTip.restartDelay = 6;
            fingerTip.repeatForver = true;
            fingerTip.clickPos = position;
            fingerTip.PlayClickTip();
            return fingerTipGameObject;
        }

        /// <summary>
        /// One-shot click hint under its own name, FingerClickTip002, so it can exist beside the
        /// looping one. It also sets the sorting layer and order of the whole finger tip panel,
        /// which affects every tip on that panel.
        /// </summary>
        public static GameObject PlayFingerClickTip(Vector3 position, float delayTime = 0f, string sortingLayerName = "loading", int sortingOrder = 10) {
            var fingerTipGameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "FingerClickTip002");
            var tipPanel = Interaction.GetOrCreateFingerTipPnl();
            if (fingerTipGameObject == null) {
                fingerTipGameObject = Common.InstantiateDump("UI/P008/FingerClickTip", tipPanel);
                Vector3 scale = fingerTipGameObject.transform.localScale;
                fingerTipGameObject.transform.localScale = scale;
                fingerTipGameObject.name = "FingerClickTip002";
            }

            var fingerTip = fingerTipGameObject.GetComponent<FingerClickTip>();
            fingerTip.startDelay = 0;
            fingerTip.restartDelay = delayTime;
            fingerTip.repeatForver = false;

            var tipPanelUIPanel = tipPanel.GetComponent<UIPanel>();
            if (tipPanelUIPanel != null) {
                tipPanelUIPanel.sortingLayerName = sortingLayerName;
                tipPanelUIPanel.sortingOrder = sortingOrder;
            }

            fingerTip.clickPos = position;
            fingerTip.PlayClickTip();
            return fingerTipGameObject;
        }

        /// <summary>
        /// Repeating drag hint from start to end: delay is the wait before the first run, and
        /// interval the wait between repeats. MakePixelPerfect runs only when the object is first
        /// created.
        /// </summary>
        public static GameObject PlayFingerMoveTip(Vector3 start, Vector3 end, float delay = 1.5f, float count = 2, float interval = 6) {
            var fingerMoveTipGameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "FingerMoveTip");
            var tipPanel = Interaction.GetOrCreateFingerTipPnl();
            if (fingerMoveTipGameObject == null) {
                fingerMoveTipGameObject = Common.InstantiateDump("prefab/Tip/FingerMoveTip", tipPanel);
                fingerMoveTipGameObject.name = "FingerMoveTip";
                fingerMoveTipGameObject.GetComponent<UISprite>().MakePixelPerfect();
            }

            var fingerMoveTip = fingerMoveTipGameObject.GetComponent<FingerMoveTip>();
            fingerMoveTip.startDelay = delay;
            fingerMoveTip.tipCount = 2;
            fingerMoveTip.restartDelay = interval;
            fingerMoveTip.repeatForver = true;

            fingerMoveTip.startPos = start;
            fingerMoveTip.endPos = end;
            fingerMoveTip.PlayFingerTip();
            return fingerMoveTipGameObject;
        }

        public static GameObject PlayFingerMoveTip(Transform start, Transform end, float firstDelay = 1.5f, float count = 2, float interval = 6) {
            return PlayFingerMoveTip(start.position, end.position, firstDelay, count, interval);
        }

        /// <summary>
        /// Returns null without showing anything when start is null.
        /// </summary>
        public static GameObject PlayFingerMoveTip(GameObject start, GameObject end, float firstDelay = 1.5f, float count = 2, float interval = 6) {
            if(start == null) {
                return null;
            }
            return PlayFingerMoveTip(start.transform.position, end.transform.position, firstDelay, count, interval);
        }

        /// <summary>
        /// Any running move hint is stopped first, so only one exists, and the new hint starts from
        /// the UI finger start object. With a key, it plays only if no true flag is stored under
        /// that key, and it then stores true so later calls skip it. A missing or non-bool value
        /// makes the cast throw, which is caught and treated as not yet played.
        /// </summary>
        public static void PlayUiFingerMoveTip(Vector3 endPos, string key, float firstDelay =3f) {
            StopUiFingerMoveTip();
            // 只对需要判断播放次数的进行判断
            if (!string.IsNullOrEmpty(key)) {
                bool haveBeenPlay = false;
                try {
                    haveBeenPlay = (bool)DataManager.GetInstance().GetGlobleData(key);
                }
                catch (System.Exception e) { }
                if (!haveBeenPlay) {
                    PlayFingerMoveTip(Interaction.GetOrCreateUiFingerStartGameobject().transform.position, endPos, firstDelay);
                    DataManager.GetInstance().SaveGlobleData(key, true);
                }
            }
            else {
                PlayFingerMoveTip(Interaction.GetOrCreateUiFingerStartGameobject().transform.position, endPos, firstDelay);
            }
        }

        public static void StopUiFingerMoveTip() {
            StopFingerMoveTip();
        }

        public static void StopFingerMoveTip() {
            var fingerMoveTipGameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "FingerMoveTip");
            if (fingerMoveTipGameObject != null) {
                var fingerMoveTip = fingerMoveTipGameObject.GetComponent<FingerMoveTip>();
                fingerMoveTip.StopFingerTip();

                // DestroyImmediate removes the object in this frame, so a play call right after
                // finds no old hint and creates a fresh one.
                GameObject.DestroyImmediate(fingerMoveTipGameObject);
            }
        }

        public static void StopFingerClickTip() {
            var fingerClickTipGameObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "FingerClickTip");
            if (fingerClickTipGameObject != null) {
                var fingerClickTip = fingerClickTipGameObject.GetComponent<FingerClickTip>();
                fingerClickTip.StopClickTip();

                // Destroy is deferred to the end of the frame, so a click hint requested in the
                // same frame would still find and reuse this object.
                GameObject.Destroy(fingerClickTipGameObject);
            }
        }

        public static void HideFingerTipPanel() {
            Interaction.GetOrCreateFingerTipPnl().Hide();
        }

        public static void ShowFingerTipPnl() {
            Interaction.GetOrCreateFingerTipPnl().Show();
        }
    }
}
