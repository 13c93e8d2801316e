// How a scroll item is got: the values are ScrollItemsConfig's getType.
public enum eItemState
{
	eItemEnable = 0,
	eItemNeedGetfree = 1,
	eItemNeedIap = 2,
	eItemNeedStar = 3,
	eItemNeedLogin = 4,
	eItemNeedMinigame = 5,
	eItemNeedLevel = 6,
}

// How a locked item of a page's menu was answered.
public enum UnlockType
{
	_Free,
	_storeclose,
}

public enum eDirection
{
	eDirectionLeft,
	eDirectionRight,
	eDirectionUp,
	eDirectionDown,
}

public enum eModelDirection
{
	tFront,
}

// Pettips' pet: the index of "pet_left", "pet_right", "pet_up".
public enum SKE_DIR
{
	_SKE_DIR_left = 0,
	_SKE_DIR_right = 1,
	_SKE_DIR_up = 2,
}

public enum eBtnActionType
{
	eBtnActionMoveRotate,
	eBtnActionFade,
}

public enum AnchorType
{
	Center,
}

public delegate void ED_Void();

public delegate R ED_3Param_Return<R, A, B, C>(A a, B b, C c);
