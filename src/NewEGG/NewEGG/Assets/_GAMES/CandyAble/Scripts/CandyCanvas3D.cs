// The canvas of the 3D-lit pages (cleaning, sauces, cream): the same drawing canvas.
public class CandyCanvas3D : CandyCanvas {
}
