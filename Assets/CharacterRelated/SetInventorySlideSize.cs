/*
 * Sets the end x of the TweenPosition on this object to one of three inspector widths, chosen by
 * rowSizes. GetCurrentItemCount counts the InventoryGUIItem children under the object named
 * ItemGrid. It picks one row for 1 to 4 items or two rows for more, then reapplies the tween
 * target.
 */
using UnityEngine;

public class SetInventorySlideSize : MonoBehaviour {

	public enum RowSizes {
		one,
		two,
		fullscreen};
	public RowSizes rowSizes;
	private TweenPosition tweenPosition;
	public float oneRow;
	public float twoRows;
	public float fullscreen;

	public InventoryGUIItem[] CurrentItems;
	public int numberOfItems;

	// Use this for initialization
    void Start()
    {
        CurrentItems = GameObject.Find("ItemGrid").GetComponentsInChildren<InventoryGUIItem>();
        tweenPosition = gameObject.GetComponent<TweenPosition>();
        SetTweenPosition();
    }
	// Update is called once per frame
	void Update () {
	
	}

	public void GetCurrentItemCount () {


		CurrentItems = GameObject.Find("ItemGrid").GetComponentsInChildren<InventoryGUIItem>();
		numberOfItems = CurrentItems.Length;

		// With zero items neither branch runs, so rowSizes and the tween target stay as they were;
		// fullscreen is reached only when rowSizes is set from outside this method.
		if (numberOfItems > 0 && numberOfItems <= 4) 
		{
			rowSizes = RowSizes.one;
            SetTweenPosition();
		}
		numberOfItems = 	CurrentItems.Length	;
		if (numberOfItems > 4) 
		{
			rowSizes = 	RowSizes.two;
            SetTweenPosition();
		}
	}

	public void SetTweenPosition ()
    {
		if(rowSizes == RowSizes.one)
        {
			Debug.Log ("1 row");
			tweenPosition.to.x = oneRow;
		}
		if (rowSizes == RowSizes.two)
        {
			Debug.Log ("1 row");
			tweenPosition.to.x = twoRows;
		}
		if (rowSizes == RowSizes.fullscreen)
        {
			Debug.Log ("1 row");
			tweenPosition.to.x = fullscreen;
		}
	}
}
