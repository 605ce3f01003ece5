using UnityEngine;

/// <summary>
/// Draws normalized values as a LineRenderer line across a RectTransform, with one point per pixel
/// column.
/// </summary>
public class GraphHandler : MonoBehaviour {

	public LineRenderer lineRenderer;
	public RectTransform lineRendererArea;
	
	public float topYoffset = 1f;

	private float startX;
	private float endX;
	private float topY;
	private float bottomY;
	private float lineRendererAreaPixelsX;
	private float lineRendererAreaPixelsY;
	private float factorX;
	private float factorY;
	
	private float tempPosX;
	private float tempPosY;
	private Vector3 tempPos = new Vector3();
	private Vector3[] tempV3Array = new Vector3[4];

	// Use this for initialization
	void Start () {

		GetInitialVariableValues();
		GraphSetup();

	}

	void GetInitialVariableValues(){
		// Unity returns the corners as bottom-left, top-left, top-right, bottom-right. These are
		// read once, so moving or resizing the area later leaves the graph on its old bounds.
		lineRendererArea.GetWorldCorners(tempV3Array);
		lineRendererAreaPixelsX = lineRendererArea.rect.width + 0.5f;  // The +0.5 is there, because at the end the positions are sometimes too small to be shown due to rounding errors
		lineRendererAreaPixelsY = lineRendererArea.rect.height + 0.5f;
		startX = tempV3Array[0].x;
		endX = tempV3Array[2].x;
		topY = tempV3Array[2].y;
		bottomY = tempV3Array[0].y;
	}
	void GraphSetup(){
		// The cast truncates. A width of 299.6 becomes 300.1, which gives 300 points.
		lineRenderer.positionCount = (int) lineRendererAreaPixelsX;   // Every x position of the graph has it's own linepoint
	}

	void LinearGraphTest(){
		for (int i = 0; i < lineRenderer.positionCount; i++)
		{
			factorX = (float)i/lineRenderer.positionCount;  // next position x
			factorY = (float)i/lineRenderer.positionCount;  // next position y
			SetGraphPositionFromNormalizedValue(i, factorY); 	
		}
	}

	void RandomGraphTest(){
		for (int i = 0; i < lineRenderer.positionCount; i++)
		{
			factorX = (float)i/lineRenderer.positionCount;  // next position x
			factorY = Random.Range(0f, 1f);  // next position y
			SetGraphPositionFromNormalizedValue(i, factorY); 	
		}
	}
	/// <summary>
	/// An out-of-range index leaves the line unchanged and returns false.
	/// </summary>
	public bool SetGraphPositionFromNormalizedValue(int index, float normalizedY) {
		if (index >= this.lineRenderer.positionCount || index < 0) {
			Debug.LogWarning("Trying to set graph position outside of the array. Returning.");
			return false;
		}

		// Dividing by positionCount stops the last point one step short of endX. With 300 points,
		// index 299 lands at 299/300 of the width.
		tempPosX = Mathf.Lerp(startX, endX, (float)index / lineRenderer.positionCount);  // next position x
		// Mathf.Lerp clamps t, so values outside 0..1 pin to the bottom or top edge.
		tempPosY = Mathf.Lerp(bottomY, topY, normalizedY);  // next position y
		tempPos.Set(tempPosX, tempPosY, 0f);
		lineRenderer.SetPosition(index, tempPos);

		return true;
	}

	public int getMaxGraphIndex() {
			// Returns -1 when the line has no points.
			return this.lineRenderer.positionCount - 1;
	}

	// Update is called once per frame
	void Update () {
	}

}
