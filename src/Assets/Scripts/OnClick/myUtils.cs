/*
 * Static state and helpers shared across the game's scenes, with flags and counters in static
 * fields that outlive any one scene. Toolbars slide in and out with DOTween, particle prefabs are
 * instantiated under the "Top_Ui" object and played at a position, and scene changes go through a
 * loading scene. PlayerPrefs reads and writes are wrapped. Nearly every member is static; the
 * MyUtils property lazily creates one instance and keeps it in _myUils.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class myUtils : MonoBehaviour
{
    public static bool OnclickBool = false;

    public static bool OnclickBool_P01203 = false;
    /// <summary>
    /// OnClickBool compares entering colliders against this object's name; while it is null no flag
    /// is set.
    /// </summary>
    public static GameObject m_OnclickObj = null;//记录触控物体

    public static myUtils _myUils;//MyUtils单例
                                 //s记录右滑动的物体的名字（c001,c002 ....c012）
    public static string scrollName = "c001";

    //评分标准
    public static int rating = 0;
    public static float tipTime = 2f;
    public static myUtils MyUtils
    {
        get
        {
            // The instance is created on first access and reused afterwards.
            if (_myUils == null)
            {
                return _myUils = new myUtils();
            }
            else
            {
                return _myUils;
            }
        }
    }
    public static List<string> _P014_04 = new List<string>();
    public static List<GameObject> photographList = new List<GameObject>();
    public static int P009Make04Index = 1;
    public static int P006BalloonTip = 0;
    public static int P006CheerSound = 0;
    public static int P009Diy = 0;
    public static int P00601 = 0;
    public static int P00602 = 0;
    public static int P00901 = 0;
    public static int P00902 = 0;
    public static int P0012 = 0;
    public static int P0013 = 0;
    public static int P001401 = 0;
    public static int P001402 = 0;
    public static int P001403 = 0;


    /// <summary>
    /// 编辑场景-图画本界面工具
    /// </summary>
    public static void SetGameObjectSetActive(GameObject obj, bool active = false)
    {
        obj.SetActive(active);
    }


    /// <summary>
    /// 工具栏从上滑入
    /// </summary>
    /// <param name="obj"></param>
    public static void MoveIn(GameObject obj, Vector3 objPos, bool playSS = false)
    {
        Sequence s = DOTween.Sequence();
        // OutBack overshoots the target slightly before settling over 0.5 s.
        s.Append(obj.transform.DOMove(objPos, 0.5f, false).SetEase(Ease.OutBack, 1f, 1f));
        // The slide sound plays only when playSS is false.
        if (!playSS)
        {
            Common.PlaySoundEffect("Common:006");
        }
    }

    /// <summary>
    /// 工具栏从上滑出
    /// </summary>
    /// <param name="obj"></param>
    public static void MoveOut(GameObject obj, Vector3 objPos)
    {
        Sequence s = DOTween.Sequence();
        s.Append(obj.transform.DOMove(objPos, 0.5f, false).SetEase(Ease.InBack));
        Common.PlaySoundEffect("Common:006");
    }
    /// <summary>
    /// 手指重点碰撞
    /// </summary>
    public static void EndCurrentTouch()
    {
        // The current NGUI touch is processed as released, with pressed false and released true,
        // which ends it.
        UICamera.current.ProcessTouch(false, true);
    }

    public static void HandCreatePrefab(GameObject go)
    {

        string path = "Assets/" + go.name + ".prefab";
    }

    #region 场景跳转相关
    /// 跳转页面
    public static void GotoLoadingScene(PageNumber number)
    {

        // GameManager maps the page number to a scene name, and the change goes through
        // LoadingScene with the "loading" scene.
        var sceneName = Singleton<GameManager>.Instance.GetSceneName(number);
        LoadingScene.GotoScene(sceneName, "loading", 1.0f);


    }



    /// 查找屏幕滚动容器
    public static GameObject GameC001()
    {
        GameObject c001 = GameObject.Find(scrollName);
        return c001;
    }

    public static GameObject GameOverNext()
    {
        // The int overload loads "Particles/caidai/StageHorn" under "Top_Ui"; the effect is then
        // moved to the "Screen_Top" object's position and played.
        GameObject close = myUtils.InstantiateDump("StageHorn", 1);
        myUtils.PlayStopParticles(close, GameObject.Find("Screen_Top").transform.position);
        return close;
    }

    #endregion

    /// <summary>
    /// All four overloads load from "Particles/". The string-only and int overloads add the
    /// "caidai/" folder, and only the GameObject overload lets the caller choose a parent other
    /// than "Top_Ui".
    /// </summary>
    public static GameObject InstantiateDump(string name, bool n)
    {
        GameObject close = Common.InstantiateDump("Particles/" + name, GameObject.Find("Top_Ui"), true);
        return close;
    }

    public static GameObject InstantiateDump(string name)
    {
        GameObject close = Common.InstantiateDump("Particles/caidai/" + name, GameObject.Find("Top_Ui"), true);
        return close;
    }

    public static GameObject InstantiateDump(string name, int index)
    {
        GameObject close = Common.InstantiateDump("Particles/caidai/" + name, GameObject.Find("Top_Ui"), true);

        return close;
    }
    public static GameObject InstantiateDump(GameObject obj, string name)
    {
        GameObject close = Common.InstantiateDump("Particles/" + name, obj, true);
        return close;
    }
    public static void PlayStopParticles(GameObject partic, Vector3 position, bool isbool = true)
    {
        // A null effect is ignored; otherwise the object must carry a ParticleSystem.
        if (partic == null)
        {
            return;
        }
        partic.transform.position = position;
        if (isbool)
        {
            partic.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            partic.GetComponent<ParticleSystem>().Stop();
        }
    }
    public static void TipUIAlpha(float alpha)
    {
        GameObject close = GameObject.Find("Top_Ui");
        close.GetComponent<UIPanel>().alpha = alpha;
    }
    public static void TipUIAlpha(GameObject obj, float alpha)
    {
        obj.GetComponent<UIPanel>().alpha = alpha;
    }
    #region 数据存储
    public static void MyDeleteData(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
    public static void MyDeleteData()
    {
        // Clears every stored PlayerPrefs key at once.
        PlayerPrefs.DeleteAll();
    }
    public static void MySaveData(string key, int data)
    {
        PlayerPrefs.SetInt(key, data);
    }
    public static void MySaveData(string key, float data)
    {
        PlayerPrefs.SetFloat(key, data);
    }
    public static void MySaveData(string key, string data)
    {
        PlayerPrefs.SetString(key, data);
    }

    /// <summary>
    /// PlayerPrefs getters return 0, 0f or an empty string when the key is missing.
    /// </summary>
    public static int MyGetDataInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
    public static float MyGetDataFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }
    public static string MyGetDataString(string key)
    {
        return PlayerPrefs.GetString(key);
    }
    #endregion
}
