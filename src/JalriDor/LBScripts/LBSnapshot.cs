/*
 * Shows a captured texture in a framed popup over a dim mask, and forwards clicks on its buttons.
 * Awake finds the mask, frame and texture widget by fixed child paths and hides them. It also
 * records the texture's largest on-screen size and hooks every frame child named "Button…" to
 * OnButtonClick. ShowSnapshot stretches the frame sideways to match the texture's aspect ratio and
 * counter-scales the buttons. CloseSnapshot hides everything again.
 */
using UnityEngine;
using TORVILOR;

[RequireComponent(typeof(UIPanel),typeof(UIAnchor))]
public class LBSnapshot : MonoBehaviour
{
    public static LBSnapshot Current = null;

    public GameObject ButtonClickTarget;
    public string ButtonClickTargetMethod;
    public AudioClip ButtonClickAudioClip;

    private Transform m_snapshotBgTransform = null;
    private Transform m_snapshotTransform = null;
    private UITexture m_snapshotUITexture = null;
    private int m_textureMaxWidth;
    private int m_textureMaxHeight;

    private Vector3 m_snapshotBgDefaultScale;

    private GameObject m_maskSprite;

    void Awake()
    {
        m_maskSprite = transform.Find("MaskTexture").gameObject;
        m_maskSprite.SetActive(false);
        // While hidden, the mask sits at alpha 0.01. SetSnapshotVisible raises it to 0.3.
        m_maskSprite.GetComponent<UISprite>().alpha = 0.01f;

        m_snapshotBgTransform = transform.Find("SnapshotBg");
        m_snapshotBgTransform.gameObject.SetActive(false);
        m_snapshotBgDefaultScale = m_snapshotBgTransform.localScale;
        m_snapshotTransform = transform.Find("SnapshotBg/SnapshotTexture");
        m_snapshotUITexture = m_snapshotTransform.GetComponent<UITexture>();
        // The largest size is the widget size times its local scale. For example, 400x300 at scale
        // 1.5 gives 600x450. ShowSnapshot writes this size into the widget and resets its scale to
        // one.
        m_textureMaxWidth = (int)(m_snapshotUITexture.width * m_snapshotTransform.localScale.x);
        m_textureMaxHeight = (int)(m_snapshotUITexture.height * m_snapshotTransform.localScale.y);

        foreach (Transform childT in m_snapshotBgTransform)
        {
            if(childT.gameObject.name.StartsWith("Button"))
            {
                childT.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(OnButtonClick)));
            }
        }
        Current = this;
    }

    void OnDestroy()
    {
        if (Current == this)
        {
            Current = null;
        }
    }
    
    void OnButtonClick()
    {
        string btname = UIButton.current.name;
        // Close runs first. The sound and the forward follow for every button, ButtonClose
        // included. The button name is sent so the receiver can tell the buttons apart.
        if(btname == "ButtonClose")
        {
            CloseSnapshot();
        }
        if (ButtonClickAudioClip != null)
        {
            WJSound2D.PlayEffect(ButtonClickAudioClip, false, 1f, 0f);
        }

        if (ButtonClickTarget != null && !string.IsNullOrEmpty(ButtonClickTargetMethod))
        {
            ButtonClickTarget.SendMessage(ButtonClickTargetMethod, btname, SendMessageOptions.DontRequireReceiver);
        }
    }

    void SetSnapshotVisible()
    {
        m_maskSprite.SetActive(true);
        m_maskSprite.GetComponent<UISprite>().alpha = 0.3f;
        m_snapshotBgTransform.gameObject.SetActive(true);
    }

    public void ShowSnapshot(Texture2D texture)
    {
        m_snapshotUITexture.mainTexture = texture;
        m_snapshotUITexture.width = m_textureMaxWidth;
        m_snapshotUITexture.height = m_textureMaxHeight;
        m_snapshotTransform.localScale = Vector3.one;

        Vector2 newBgScale = m_snapshotBgDefaultScale;
        // The frame keeps height scale 1 and takes width scale texture ratio / maximum ratio.
        // Example: maximum 600x450 (1.333) with a 1920x1080 texture (1.778) gives x scale 1.333.
        float maxRatio = (float)m_textureMaxWidth / m_textureMaxHeight;

        float textureRatio = (float)texture.width / texture.height;
        float deviation = textureRatio / maxRatio;
        newBgScale.x = deviation;
        newBgScale.y = 1;
        m_snapshotBgTransform.localScale = newBgScale;

        Vector3 newButtonScale = Vector3.one;
        foreach (Transform childT in m_snapshotBgTransform)
        {
            if (childT.gameObject.name.StartsWith("Button"))
            {
                // Buttons get the inverse width scale, 0.75 in that example, so the frame's
                // stretch doesn't distort them.
                newButtonScale.x = 1.0f / newBgScale.x;
                newButtonScale.y = 1;
                childT.localScale = newButtonScale;
            }
        }

        m_maskSprite.SetActive(true);
        // Raises the mask alpha to 0.3 and shows the frame.
        SetSnapshotVisible();
    }

    public void CloseSnapshot()
    {
        m_maskSprite.SetActive(false);
        m_maskSprite.GetComponent<UISprite>().alpha = 0.01f;
        m_snapshotBgTransform.gameObject.SetActive(false);
    }
}
