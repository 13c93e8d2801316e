/*
 * Drives an NGUI scroll view through its UIScrollBar value: the value is set directly, tweened
 * with DOTween, or stepped each frame by a speed. Setup in Awake and Start finds the components
 * and sizes the panel clip to the screen. It works out horizontal position bounds from the spring
 * objects, and it can restore a bar value saved in PlayerPrefs. Two optional buttons get fresh
 * DragObject handlers that start speed-based scrolling or a tween to either end. After drags and
 * stops, the view springs back from the side markers and the bar value is saved. Most tweens carry
 * m_scrollBar as id, so StopScroll can cancel them.
 */
using UnityEngine;
using System;
using System.Linq;
using DG.Tweening;

public class ScrollPositionControl : MonoBehaviour
{
    public enum ButtonControlType { Normal = 0, ActionToEnd = 1};
    public enum PanelType { SelfDefine = 0, FullScreen =1};
    public enum SpringType { None = 0, WithSpringObject = 1};
    public enum StartedRollType { None = 0, Normal = 1, LastPosOffet = 2, SpringMin2Max = 3, SpringMax2Min = 4 };

    [Header("Scroll & Type")]
    public UIScrollView m_scrollView;
    public UIScrollBar m_scrollBar;
    public UIPanel m_scrollPanel;
    public BoxCollider m_boxCollider;
    public ButtonControlType m_btnContrltype = ButtonControlType.Normal;
    public StartedRollType m_startedRollType = StartedRollType.None;
    public PanelType m_panelType = PanelType.SelfDefine;
    public SpringType m_springType = SpringType.None;
    protected UIScrollView.Movement m_movement = UIScrollView.Movement.Horizontal;
    public float m_speed = 0;
    public GameObject m_btn1 = null;
    public GameObject m_btn2 = null;
    protected GameObject m_btnPress = null;
    /// <summary>
    /// Defaults that SetDefaultSpeed copies back into m_beginSpeed, m_increase and m_reduce, whose
    /// signs BeginForNormal may have flipped.
    /// </summary>
    public const float m_defaultBeginSpeed = 0.2f;
    public const float m_defaultIncrease = 0.8f;
    public const float m_defaultReduce = 1f;

    [Header("Spring & Side")]
    public GameObject m_panelSide1 = null;
    public GameObject m_panelSide2 = null;
    public GameObject m_spring1 = null;
    public GameObject m_spring2 = null;
    public float m_startedOffset = 0;
    protected bool m_firstLoad = false;
    protected float m_scrollLastPos = 0;
    /// <summary>
    /// Horizontal position bounds set by InitPostionAttribute; Pos2BarValue uses the Limit pair
    /// when its limit flag is set and the other pair when it is not.
    /// </summary>
    protected float m_scrollStartedPos = 0;
    protected float m_scrollPosMax = 0;
    protected float m_scrollPosMin = 0;
    protected float m_scrollPosMaxLimit = 0;
    protected float m_scrollPosMinLimit = 0;

    [Header("Speed & Control")]
    public float m_firstShowTime = 0.5f;
    /// <summary>
    /// The sign of m_beginSpeed sets the scroll direction: negative moves the bar toward 0 and
    /// positive toward 1, and UpdatePosWithOutTouch uses that sign to decide which way to slow
    /// down.
    /// </summary>
    public float m_beginSpeed = m_defaultBeginSpeed;
    public float m_increase = m_defaultIncrease;
    public float m_reduce = m_defaultReduce;
    /// <summary>
    /// Bar values that SaveScrollLastPos clamps into before saving; m_maxRate is also the bar value
    /// used on a first load with LastPosOffet.
    /// </summary>
    public float m_maxRate = 0.94f;
    public float m_minRate = 0.04f;
    public float m_toEndTime = 0.5f;
    public Vector3 m_scrollSize = Vector3.zero;        
    public float m_scrollStartRollStrength = 1f;
    public float m_scrollSpringBackStrength = 10f;
    protected string m_lastPosKey = string.Empty;

    /// <summary>
    /// For each of these events, a handler that returns true suppresses the default reaction
    /// (StopScroll or SpringBack); with several handlers, only the last handler's result counts, as
    /// with any multicast delegate.
    /// </summary>
    public delegate bool EventDragStarted(ScrollPositionControl sender);
    public event EventDragStarted OnDragStarted;

    public delegate bool EventDragFinished(ScrollPositionControl sender);
    public event EventDragFinished OnDragFinished;

    public delegate bool EventScrollStopedMoving(ScrollPositionControl sender);
    public event EventScrollStopedMoving OnScrollStopMoveing;

    #region Init & Start
    /// <summary>
    /// PlayerPrefs key for the saved bar value; while it is empty, SaveScrollLastPos saves nothing,
    /// but saveCurScrollPos still writes under it.
    /// </summary>
    public string LastPosKey
    {
        get { return m_lastPosKey; }
        set { m_lastPosKey = value; }
    }

    public bool FristLoad
    {
        get { return m_firstLoad; }
        set { m_firstLoad = value; }
    }

    void Awake()
    {
        SuperAwake();
    }
    /// <summary>
    /// A UIScrollView must be found here, because its movement is read straight away; the bar is
    /// searched for in children through GameTool.FindComponent when none is assigned.
    /// </summary>
    protected virtual void SuperAwake()
    {
        if (!m_scrollView)
            m_scrollView = gameObject.GetComponent<UIScrollView>();
        if (!m_scrollBar)
            m_scrollBar = GameTool.FindComponent<UIScrollBar>(gameObject, true);
        m_movement = m_scrollView.movement;
    }

    void Start()
    {
        SuperStart();
    }

    /// <summary>
    /// Positions are set up before the scroll view callbacks are attached. Any DragObject already
    /// on a button is destroyed and replaced, so each button ends up with exactly this class's
    /// three handlers and no touch position or scale effect.
    /// </summary>
    protected virtual void SuperStart()
    {
        InitPostionAttribute();
        m_scrollView.onDragStarted += DragStarted;
        m_scrollView.onDragFinished += DragFinished;
        m_scrollView.onStoppedMoving += StopMoveing;
        Func<GameObject, bool> AddBtn = delegate (GameObject obj)
        {
            if (obj)
            {
                DragObject btn = obj.GetComponent<DragObject>();
                if (btn)
                    Destroy(btn);
                btn = obj.AddComponent<DragObject>();
                btn.OnTouchBegin += OnBtnTouchAble;
                btn.OnMoving += OnBtnMoving;
                btn.OnTouchEnd += OnBtnTouchEnd;
                btn.TouchEffectPositionBy = Vector3.zero;
                btn.TouchEffectScaleBy = Vector3.zero;
            }
            return true;
        };
        AddBtn(m_btn1);
        AddBtn(m_btn2);
    }

    /// <summary>
    /// Fixes the clip height at 768 and the width at 1663 or the screen's width at that height,
    /// whichever is smaller. Example: at 1920x1080 the fit rate is about 0.82, so the clip is about
    /// 1365 wide. In horizontal mode the position bounds follow: with clip 1365 (posX 682.5),
    /// content 2000 (viewW 1000) and spring1 at x -800, max is 117.5 and maxLimit 317.5.
    /// </summary>
    protected virtual void InitPostionAttribute()
    {
        if (!m_scrollPanel)
            m_scrollPanel = m_scrollView.panel;

        float scaleX = (float)Screen.width / (float)Screen.height;
        float rate = GetScreenWidthFit();
        if (rate >= 1f)
        {
            m_scrollPanel.baseClipRegion = new Vector4(0, 0, 1663, 768);
        }
        else
        {
            m_scrollPanel.baseClipRegion = new Vector4(0, 0, (Screen.width * 768f) / (Screen.height), 768);
        }
        Vector4 clipRegion = m_scrollPanel.baseClipRegion;
        float clipStart = (1663 - clipRegion.z) / 2;
        if (m_panelSide1)
            m_panelSide1.transform.localPosition = Vector3.zero;
        if (m_panelSide2)
            m_panelSide2.transform.localPosition = Vector3.zero;

        // The box collider size, when present, takes the place of the scroll view's content bounds
        // as the scrollable size.
        if (m_boxCollider)
            m_scrollSize = m_boxCollider.size;
        else
            m_scrollSize = m_scrollView.bounds.size;
        if (m_movement == UIScrollView.Movement.Horizontal)
        {
            float posX = clipRegion.z / 2;
            float viewW = m_scrollSize.x / 2;

            float maxPos = posX;
            if (m_spring1)
            {
                Vector3 localPos = m_spring1.transform.localPosition;
                if ( localPos.x < 0 && Mathf.Abs(localPos.x) > maxPos)
                    maxPos = Mathf.Abs(localPos.x);
            }
            // A spring offset can never push a bound past the edge of the content; when the
            // content is narrower than the clip, maxPos stays below posX and both bounds become 0.
            if (maxPos > viewW)
                maxPos = viewW;
            if (maxPos < posX)
            {
                m_scrollPosMax = 0;
                m_scrollPosMaxLimit = 0;
            }
            else
            {
                m_scrollPosMax = maxPos - posX;
                m_scrollPosMaxLimit = viewW - posX;
            }

            float minPos = posX;
            if (m_spring2)
            {
                Vector3 localPos = m_spring2.transform.localPosition;
                // Mirrors the max side: spring2 at x 900 with posX 682.5 and viewW 1000 gives
                // m_scrollPosMin -217.5 and a limit of -317.5.
                if (localPos.x > 0 && localPos.x > minPos)
                    minPos = localPos.x;
            }
            if (minPos > viewW)
                minPos = viewW;
            if (minPos < posX)
            {
                m_scrollPosMin = 0;
                m_scrollPosMinLimit = 0;
            }
            else
            {
                m_scrollPosMin = (posX - minPos);
                m_scrollPosMinLimit = -(viewW - posX);
            }
        }
        // The saved value falls back to m_minRate when the key was never written; on a first load
        // the bar starts at m_maxRate instead, so that FristRoll can spring it toward 0.
        if (m_startedRollType == StartedRollType.LastPosOffet)
        {
            if (m_movement == UIScrollView.Movement.Horizontal)
            {
                m_scrollStartedPos = PlayerPrefs.GetFloat(m_lastPosKey, m_minRate);
                if (!m_firstLoad)
                    m_scrollBar.value = m_scrollStartedPos;
                else
                {
                    m_scrollBar.value = m_maxRate;
                }
            }
        }
    }

    /// <summary>
    /// Ratio of the screen width at a fixed height of 768 to a width of 1663; 1 or more means the
    /// screen is at least that wide, and the clip then stays at 1663.
    /// </summary>
    protected float GetScreenWidthFit()
    {
        float screenH = (float)Screen.height;
        float screenW = (float)Screen.width;
        float curW = (screenW * 768f) / (screenH);
        return curW / 1663f;
    }

    public void saveCurScrollPos()
    {
        StopScroll();
        PlayerPrefs.SetFloat(m_lastPosKey, m_scrollBar.value);
    }

    protected void SetScrollPos(float pos, bool limit = true)
    {
        m_scrollBar.value = Pos2BarValue(pos, limit);
    }

    /// <summary>
    /// Maps a horizontal position into a bar value, with the position clamped into the chosen
    /// bounds first. With bounds -200 and 200: 200 gives 0, 100 gives 0.25, 0 gives 0.5, -100 gives
    /// 0.75 and -200 gives 1. So the bar runs from the max position at 0 to the min position at 1.
    /// </summary>
    protected float Pos2BarValue(float pos, bool limit = true)
    {
        float posMax = m_scrollPosMax;
        float posMin = m_scrollPosMin;
        if (limit)
        {//响应到达边界时的界面位置
            posMax = m_scrollPosMaxLimit;
            posMin = m_scrollPosMinLimit;
        }
        if (posMax < posMin)
        {
            float temp = posMax;
            posMax = posMin;
            posMin = temp;
        }
        if (pos < posMin)
            pos = posMin;
        if (pos > posMax)
            pos = posMax;

        if (pos < 0)
            return ((0.5f + Mathf.Abs((pos / posMin) / 2f)));
        return Mathf.Abs((pos - posMax) / posMax / 2f);
    }

    /// <summary>
    /// Any drag cancels the button speed, running tweens and the spring, unless a handler claims
    /// the event.
    /// </summary>
    protected virtual void DragStarted()
    {
        if (OnDragStarted != null && OnDragStarted(this))
            return;
        StopScroll();
    }

    protected virtual void DragFinished()
    {
        if (OnDragFinished != null && OnDragFinished(this))
            return;
        SpringBack();
    }

    /// <summary>
    /// Only acts in WithSpringObject mode with horizontal movement, and then needs all four side
    /// and spring objects assigned. If spring1 is right of panelSide1 (or spring2 is left of
    /// panelSide2), the view's x is shifted by the gap that GameTool.World2Location reports. A
    /// spring toward that x then starts only when the position actually changed.
    /// </summary>
    protected virtual void SpringBack()
    {
        if (m_springType == SpringType.WithSpringObject)
        {
            Vector3 lastPos = m_scrollView.transform.localPosition;
            Vector3 curPos = lastPos;
            if (m_movement == UIScrollView.Movement.Horizontal)
            {
                if (m_spring1.transform.position.x > m_panelSide1.transform.position.x)
                {
                    Vector3 pos = GameTool.World2Location(m_spring1, m_panelSide1.transform.position, false);
                    float detailX = pos.x - m_spring1.transform.localPosition.x;
                    curPos.x += detailX;
                }
                else if (m_spring2.transform.position.x < m_panelSide2.transform.position.x)
                {
                    Vector3 pos = GameTool.World2Location(m_spring2, m_panelSide2.transform.position, false);
                    float detailX = pos.x - m_spring2.transform.localPosition.x;
                    curPos.x += detailX;
                }

                if (lastPos != curPos)
                {
                    StopScroll();
                    GameTool.SpringPanelBegin(m_scrollView.gameObject, GameTool.OnlySetVectorOne(curPos.x, m_scrollView.transform.localPosition, GameTool.PointType.x), m_scrollSpringBackStrength, true);
                }
            }
        }
    }

    /// <summary>
    /// Springs back first, then saves, so the stored bar value is read after the spring has started
    /// and not after it settles.
    /// </summary>
    protected virtual void StopMoveing()
    {
        if (OnScrollStopMoveing != null && OnScrollStopMoveing(this))
            return;
        SpringBack();
        SaveScrollLastPos();
    }

    /// <summary>
    /// The bar itself is clamped into [m_minRate, m_maxRate] before saving, which moves the view
    /// when it lies outside that range. m_scrollLastPos is clamped to the position bounds but is
    /// not what gets stored.
    /// </summary>
    protected virtual void SaveScrollLastPos()
    {
        if ((m_lastPosKey == null) || (string.Empty == m_lastPosKey))
            return;
        if (m_movement == UIScrollView.Movement.Horizontal || m_movement == UIScrollView.Movement.Vertical)
        {
            if (m_movement == UIScrollView.Movement.Horizontal)
                m_scrollLastPos = m_scrollView.transform.localPosition.x;
            else
                m_scrollLastPos = m_scrollView.transform.localPosition.y;

            if (m_scrollLastPos < m_scrollPosMin)
                m_scrollLastPos = m_scrollPosMin;
            if (m_scrollLastPos > m_scrollPosMax)
                m_scrollLastPos = m_scrollPosMax;

            if (m_scrollBar.value <= m_minRate)
                m_scrollBar.value = m_minRate;
            if (m_scrollBar.value >= m_maxRate)
                m_scrollBar.value = m_maxRate;
            PlayerPrefs.SetFloat(m_lastPosKey, m_scrollBar.value);
        }
    }
    #endregion

    #region Update
    void Update()
    {
        SuperUpdate();
    }

    /// <summary>
    /// Empty hook that Update calls each frame for subclasses; the per-frame speed methods below
    /// only run if an override calls them.
    /// </summary>
    protected virtual void SuperUpdate()
    {
    }

    /// <summary>
    /// Speeds up while a button is held. Example: speed 0.2, m_increase 0.8 and dt 0.02 give a
    /// speed of 0.216 and move the bar by about 0.0043, clamped to [0,1]; the sign of m_increase
    /// set by BeginForNormal gives the direction.
    /// </summary>
    protected virtual void UpdatePosWithTouch()
    {
        if (!HaveViewAndBar())
            return;
        float bv = m_scrollBar.value;
        float dt = Time.deltaTime;
        UIScrollView.Movement mv = m_scrollView.movement;
        m_speed = m_speed + m_increase * dt;
        bv = bv + m_speed * dt;
        bv = bv > 1 ? 1 : bv < 0 ? 0 : bv;
        m_scrollBar.value = bv;
    }

    /// <summary>
    /// Slows the speed toward zero by |m_reduce| per second, in the direction given by the sign of
    /// m_beginSpeed. A speed whose sign differs from m_beginSpeed is zeroed at once. SpringBack is
    /// tried on every frame while the speed is slowing.
    /// </summary>
    protected virtual void UpdatePosWithOutTouch()
    {
        if (!HaveViewAndBar())
            return;
        float bv = m_scrollBar.value;
        float dt = Time.deltaTime;
        UIScrollView.Movement mv = m_scrollView.movement;
        if (m_beginSpeed > 0)
        {
            if (m_speed > 0)
            {
                m_speed = m_speed - Mathf.Abs(m_reduce) * dt;
                m_speed = m_speed < 0 ? 0 : m_speed;
                SpringBack(); //加载到一定程度停止滚动时就开始返回
            }
            else
            {
                m_speed = 0;
            }
        }
        else if (m_beginSpeed < 0)
        {
            if (m_speed < 0)
            {
                m_speed = m_speed + Mathf.Abs(m_reduce) * dt;
                m_speed = m_speed > 0 ? 0 : m_speed;
                SpringBack(); //加载到一定程度停止滚动时就开始返回
            }
            else
            {
                m_speed = 0;
            }
        }
        else
        {
            m_speed = 0;
        }
        bv = bv + m_speed * dt;
        bv = bv > 1 ? 1 : bv < 0 ? 0 : bv;
        m_scrollBar.value = bv;
    }

    /// <summary>
    /// Cancels any tween using m_scrollBar as target or id before the button's mode starts; this
    /// handler always returns false.
    /// </summary>
    protected bool OnBtnTouchAble(DragObject sender)
    {
        if (!HaveViewAndBar())
        {
            m_btnPress = null;
            return false;
        }
        DOTween.Kill(m_scrollBar);
        if (m_btnContrltype == ButtonControlType.Normal)
        {
            BeginForNormal(sender);
        }
        else if (m_btnContrltype == ButtonControlType.ActionToEnd)
        {
            BeginForActionToEnd(sender);
        }
        return false;
    }

    protected virtual void BeginForNormal(DragObject sender)
    {
        if (!sender)
            return;
        // m_btn1 scrolls toward bar value 0 and any other sender toward 1; the magnitudes are kept
        // and only the signs change.
        if (sender.gameObject == m_btn1)
        {
            m_beginSpeed = -Mathf.Abs(m_beginSpeed);
            m_increase = -Mathf.Abs(m_increase);
        }
        else
        {
            m_beginSpeed = Mathf.Abs(m_beginSpeed);
            m_increase = Mathf.Abs(m_increase);
        }

        m_speed = m_beginSpeed;
        m_btnPress = sender.gameObject;
    }

    protected virtual void BeginForActionToEnd(DragObject sender)
    {
        if (!HaveViewAndBar() || !sender)
            return;

        // The duration scales with the distance still to go, so the speed stays constant. Example:
        // bar 0.6 and m_toEndTime 0.5 give 0.3s to 0 for m_btn1, or 0.2s to 1 for m_btn2.
        float curBarVal = m_scrollBar.value;
        float endTime = 0;
        float endVal = 0;
        if (sender.gameObject == m_btn1)
        {
            endTime = curBarVal * m_toEndTime;
            endVal = 0f;
        }
        else if (sender.gameObject == m_btn2)
        {
            endTime = (1f - curBarVal) * m_toEndTime;
            endVal = 1f;
        }

        StopScroll();
        // This tween has no id, so DOTween.Kill(m_scrollBar) in StopScroll cannot find it by id.
        DOTween.To(() => m_scrollBar.value, x => m_scrollBar.value = x, endVal, endTime);
    }

    /// <summary>
    /// Always returns true for button movement, so the bar is moved only by the touch begin and end
    /// handlers.
    /// </summary>
    protected bool OnBtnMoving(DragObject sender, Vector2 delta)
    {
        return true;
    }

    protected bool OnBtnTouchEnd(DragObject sender)
    {
        m_btnPress = null;
        return false;
    }

    protected virtual bool HaveViewAndBar()
    {
        return (m_scrollView && m_scrollBar);
    }

    /// <summary>
    /// Clamps into [0,1]; returns false only when there is no bar to set.
    /// </summary>
    public bool SetBarValue(float value)
    {
        if (m_scrollBar)
        {
            m_scrollBar.value = value > 1 ? 1 : value < 0 ? 0 : value;
            return true;
        }
        return false;
    }

    public void SetDefaultSpeed()
    {
        m_beginSpeed = m_defaultBeginSpeed;
        m_increase = m_defaultIncrease;
        m_reduce = m_defaultReduce;
    }

    #endregion

    #region Animation for Start controll
    /// <summary>
    /// Returns true when it starts a first-show animation and false when it does nothing. The
    /// SpringMin2Max and SpringMax2Min branch also returns false, even though it starts a tween.
    /// </summary>
    public bool FristRoll()
    {
        if (!HaveViewAndBar())
            return false;

        StopScroll();
        if (m_startedRollType == StartedRollType.Normal)
        {
            if (!m_firstLoad)
                return false;

            DOTween.To(() => m_scrollBar.value, x => m_scrollBar.value = x, 0, m_firstShowTime).SetEase(Ease.InCubic);
            return true;
        }
        else if (m_startedRollType == StartedRollType.LastPosOffet)
        {
            if (m_movement == UIScrollView.Movement.Horizontal)
            {
                // The saved value is clamped into [0,1] because PlayerPrefs may hold any float.
                if (m_scrollStartedPos < 0f)
                    m_scrollStartedPos = 0f;
                if (m_scrollStartedPos > 1f)
                    m_scrollStartedPos = 1f;

                // On a first load the view springs to x 0 using m_scrollStartRollStrength instead
                // of tweening the bar.
                if (m_firstLoad)
                {
                    GameTool.SpringPanelBegin(m_scrollView.gameObject, GameTool.OnlySetVectorOne(0, m_scrollView.transform.localPosition, GameTool.PointType.x), m_scrollStartRollStrength, true);
                    return true;
                }
                if (m_scrollBar.value != m_scrollStartedPos)
                {
                    DOTween.To(() => m_scrollBar.value, x => m_scrollBar.value = x, m_scrollStartedPos, m_firstShowTime).SetId(m_scrollBar);
                    return true;
                }
            }
        }
        else if (m_startedRollType == StartedRollType.SpringMin2Max || m_startedRollType == StartedRollType.SpringMax2Min)
        {
            if (m_movement == UIScrollView.Movement.Horizontal)
            {
                // The bar jumps to one limited bound and then tweens to the bar value of the other
                // bound; both go through Pos2BarValue with limits on.
                m_scrollStartedPos = (m_startedRollType == StartedRollType.SpringMin2Max) ? m_scrollPosMin : m_scrollPosMax;
                float endPos = (m_startedRollType == StartedRollType.SpringMin2Max) ? m_scrollPosMax : m_scrollPosMin;
                SetScrollPos(m_scrollStartedPos);
                float startBarVal = Pos2BarValue(m_scrollStartedPos);
                float endBarVal = Pos2BarValue(endPos);
                DOTween.To(() => m_scrollBar.value, x => m_scrollBar.value = x, endBarVal, m_firstShowTime).SetEase(Ease.InCubic);
            }
        }
        return false;
    }

    /// <summary>
    /// Clears button scrolling and speed, kills tweens whose target or id is the bar or the view
    /// transform, and disables any SpringPanel. It needs m_scrollView even when there is no bar.
    /// </summary>
    public void StopScroll()
    {
        m_btnPress = null;
        m_speed = 0;
        if (m_scrollBar)
        {
            DOTween.Kill(m_scrollBar);
            DOTween.Kill(m_scrollBar.value);
            DOTween.Kill(m_scrollView.transform);
        }
        SpringPanel sp = m_scrollView.GetComponent<SpringPanel>();
        if (sp)
            sp.enabled = false;
    }

    /// <summary>
    /// Runs only while m_firstLoad is set: it tweens the bar to m_minRate, then clears m_firstLoad
    /// and calls the callback. It returns the duration so the caller can wait for it, or 0 when it
    /// was skipped.
    /// </summary>
    public float StartScrollMove(float time = 4f, ED_Void callback = null)
    {
        if (!m_firstLoad)
            return 0;          
        StopScroll();              
        Sequence sq = DOTween.Sequence().SetId(m_scrollBar);
        sq.Append(DOTween.To(() => m_scrollBar.value, x => m_scrollBar.value = x, m_minRate, time).SetEase(Ease.InCubic));
        sq.AppendCallback(delegate ()
        {
            m_firstLoad = false;
            if (callback != null)
                callback();
        });
        return time;
    }

    public void moveScrollByDis(string key, float time, ED_Void callback = null)
    {
        float dist = 0f;
        // Each known key maps to a fixed bar target, some taken from the rate fields. An unknown
        // key calls the callback at once without moving.
        if (key == "p002_bg")
        {
            dist = m_maxRate;
        }
        else if (key == "p002_stand")
        {
            dist = m_minRate;
        }
        else if (key == "p002_desk")
        {
            dist = 0.65f;
        }
        else if (key == "p002_menu")
        {
            dist = 0.1145f;
        }
        else if (key == "p002_level")
        {
            dist = 0.245f;
        }
        else if (key == "p002_clean")
        {
            dist = 0.94f;
        }
        else if (key == "p002_ball")
        {
            dist = 0.9f;
        }
        else if (key == "p002_album")
        {
            dist = m_minRate;
        }
        else
        {
            if (callback != null)
                callback();
            return;
        }

        StopScroll();
        Sequence sq = DOTween.Sequence().SetId(m_scrollBar);
        sq.Append(DOTween.To(() => m_scrollBar.value, x => m_scrollBar.value = x, dist, time).SetEase(Ease.InCubic));
        sq.AppendCallback(delegate ()
        {
            if (callback != null)
                callback();
        });
    }

    public void moveScrollByGuest(float time, int deskPosIndex, ED_Void callback = null)
    {
        // deskPosIndex must be 0, 1 or 2; any other index throws IndexOutOfRangeException before
        // StopScroll runs.
        float[] dists = new float[] { 0.45f, 0.6f, 0.77f };

        StopScroll();
        Sequence sq = DOTween.Sequence().SetId(m_scrollBar);
        sq.Append(DOTween.To(() => m_scrollBar.value, x => m_scrollBar.value = x, dists[deskPosIndex], time).SetEase(Ease.InCubic));
        sq.AppendCallback(delegate ()
        {
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// rate is not clamped here; the tween writes it straight into the bar's value. The callback
    /// runs when the tween finishes, unless the sequence is killed first by id.
    /// </summary>
    public void moveScroll(float time, float rate, ED_Void callback = null)
    {
        StopScroll();              
        Sequence sq = DOTween.Sequence().SetId(m_scrollBar);
        sq.Append(DOTween.To(() => m_scrollBar.value, x => m_scrollBar.value = x, rate, time).SetEase(Ease.InCubic));
        sq.AppendCallback(delegate ()
        {
            if (callback != null)
                callback();
        });
    }



    #endregion
}
