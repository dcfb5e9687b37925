// Stands in for NGUI's UIPanel: its alpha as plain state.
public class UIPanel : UIRect
{
	public float alpha = 1;
}
