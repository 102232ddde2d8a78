/*
 * Drag-scrolls an orthographic camera over a background sprite by touch, then lets it glide to a
 * stop after release. Start works out how far the camera centre may move from the background's
 * extents and the view size. Update follows the first touch, moving the camera by the finger's
 * world-space delta and recording the speed; on release it eases that speed linearly to zero.
 * Every move goes through ScrollCamera, which clamps each axis, and isStatic halts both dragging
 * and gliding.
 */
using UnityEngine;

public class CameraScroll : MonoBehaviour {

	public Camera Cam;
	public GameObject Background;

	public float scrollFactor;
	public float scrollFriction;

	public bool isStatic = true;


	/// <summary>
	/// Maximum distance of the camera centre from the world origin on each axis; zero or negative
	/// means the background is no larger than the view on that axis.
	/// </summary>
	private Vector2 cameraBounds;
	private Transform camTransform;

	private Vector2 scrollSpeed;
	private Vector2 scrollDecelerationBase;
	private Vector2 scrollDeceleration;
	private Vector2 signs;
	private float scrollTime;
	private Vector2 lastTouch;
	private Vector2 currentScrollSpeed;
	private float scrollTimeMax;
	private bool keepScrolling;

	public void Start()
	{
		float cameraRatio = Cam.aspect;
		float halfVert = Cam.orthographicSize;
		float halfHoriz = halfVert * cameraRatio;

		Bounds bg = Background.GetComponent<SpriteRenderer>().bounds;

		// Half the background size minus half the view size. E.g. extents.x 10, orthographicSize 5
		// and aspect 1.6 give a half width of 8, so x may range from -2 to 2.
		cameraBounds = new Vector2(bg.extents.x - halfHoriz, bg.extents.y - halfVert);
		scrollDecelerationBase = new Vector2(50, 50);
		camTransform = Cam.transform;
		Debug.Log(cameraBounds);
	}


	public void Update()
	{
		if(isStatic)
		{
			keepScrolling = false;
			return;

		}

		if(Input.touchCount > 0)
		{
			// Touching down or holding still cancels any glide and re-anchors the drag point, so
			// the next Moved delta is measured from here.
			if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary)
			{
				keepScrolling = false;
				scrollSpeed = new Vector2(0, 0);
				lastTouch = Input.GetTouch(0).position;
			}else if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				// This is the pixel movement since the last touch event. Taking the difference of
				// two ScreenToWorldPoint results turns it into a world-space offset and cancels
				// out the camera position.
				Vector2 delta = Input.GetTouch(0).position - lastTouch;
				//scale the trackpoint accordingly and inverse the drag to support natural scrolling
				Vector3 deltaWorld = (Cam.ScreenToWorldPoint(delta) - Cam.ScreenToWorldPoint(new Vector2(0,0)));
				deltaWorld *= -1;
				float deltaTime = Time.deltaTime;
				scrollSpeed = new Vector2(deltaWorld.x / deltaTime, deltaWorld.y / deltaTime);
			
				Debug.Log("deltaCalc " + delta + ", deltaWorld " + deltaWorld);

				lastTouch = Input.GetTouch(0).position;

				Vector3 curPos = camTransform.position;
				ScrollCamera(new Vector3(curPos.x + deltaWorld.x, curPos.y + deltaWorld.y, curPos.z), curPos);			

			}else if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				
				
				float ratio = scrollSpeed.x / scrollSpeed.y;
				Debug.Log("Start Scrolling at " + scrollSpeed);
				keepScrolling = true;
				scrollTime = 0f;
				scrollTimeMax = 1f;
				currentScrollSpeed = scrollSpeed;
				signs = new Vector2(Mathf.Sign(scrollSpeed.x),Mathf.Sign(scrollSpeed.y));
			}
		}else
		{
			if(keepScrolling)
			{
				scrollTime += Time.deltaTime;
				Vector2 last = currentScrollSpeed;
				// Lerp clamps its fraction, so each axis falls linearly from the release speed to
				// 0 over scrollTimeMax, which is one second.
				currentScrollSpeed = new Vector2(Mathf.Lerp(scrollSpeed.x, 0, scrollTime / (scrollTimeMax)), Mathf.Lerp(scrollSpeed.y, 0, scrollTime / (scrollTimeMax)));
				Vector2 averageSpeed = currentScrollSpeed + (last - currentScrollSpeed) * 0.5f;
				// The glide stops once both axes reach zero or pass it; Mathf.Sign returns 1 for
				// 0, so an axis that had no speed counts as stopped.
				if(currentScrollSpeed.x * signs.x <= 0 && currentScrollSpeed.y * signs.y <= 0)
				{
					keepScrolling = false;
					Debug.Log("Stop Scrolling");
					return;
				}

				Debug.Log(currentScrollSpeed);
				Vector2 deltaTravel = new Vector2(averageSpeed.x * Time.deltaTime, averageSpeed.y * Time.deltaTime);
				Vector3 curPos = camTransform.position;
				ScrollCamera(new Vector3(curPos.x + deltaTravel.x, curPos.y + deltaTravel.y, curPos.z), curPos);	
			}

		}



	}

	private void ScrollCamera(Vector3 newPosition, Vector3 oldPosition)
	{


		// An axis whose bounds are not positive keeps its old position; otherwise the new position
		// is clamped between minus bounds and bounds.
		if(cameraBounds.x <= 0)
		{
			newPosition.x = oldPosition.x;
		}else
		{
			newPosition.x = Mathf.Max(Mathf.Min(newPosition.x, cameraBounds.x), -cameraBounds.x);
		}
		if(cameraBounds.y <= 0)
		{
			newPosition.y = oldPosition.y;
		}else
		{
			newPosition.y = Mathf.Max(Mathf.Min(newPosition.y, cameraBounds.y), -cameraBounds.y);
		}
		Debug.Log("newPosition " + newPosition);
		camTransform.position = newPosition;
	}
}
