// Depth levels of the layers the pages share: the common UI (hearts, level, stars) above the page,
// and its effects above it (widget depth and particle sorting order).
public enum UIDepthDefine
{
	UI_COMMONUI_LEVEL = 900,
	UI_COMMONUI_EFFECT = 1000,
}
