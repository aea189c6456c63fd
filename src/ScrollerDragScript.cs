/*
 * Turns vertical drags on a "Scroller"-tagged collider into helicopter throttle. Each frame it
 * raycasts from the mouse, or from every touch on Android and iOS, and sends press, drag and
 * release to handlers. Press stores the offset between the lever and the pointer's world point.
 * Drag moves the lever, clamps its local Y to 0.3–1.6, and writes rotation_limit, v_2 and the
 * velocity flags on BBHelicopterScript. Release zeroes v_2 and returns the lever to local Y 1.
 */
using UnityEngine;
 
[RequireComponent(typeof(BoxCollider))]
public class ScrollerDragScript : MonoBehaviour
{	
	Vector3 screenPoint;
	Vector3 offset;
	public GameObject cameraObject;
	Camera cam;
	public GameObject planeObject;
	BBHelicopterScript HeliScript;
	Rigidbody planeObjectRigidbody;
	RaycastHit hit;
	Ray myRay;
	Ray ray;
	Touch touch;
	int Platform = 0;
	bool isScrollerSelected = false;
	float oldPositionY;
	float rotation_limit;

	// Use this for initialization
	void Start () {
		cam = cameraObject.GetComponent<Camera>();
		planeObject = GameObject.FindGameObjectWithTag ("Player");
		HeliScript = planeObject.transform.GetComponent<BBHelicopterScript> ();
		planeObjectRigidbody = planeObject.GetComponent<Rigidbody> ();
		oldPositionY = gameObject.transform.position.y;
		rotation_limit = 500f;
	}
	
	// Update is called once per frame
	void Update () {

		if (Application.platform == RuntimePlatform.Android
		    || Application.platform == RuntimePlatform.IPhonePlayer) {
			for (int i = 0; i < Input.touchCount; ++i) {
				touch = Input.GetTouch (i);
				ray = cam.ScreenPointToRay (touch.position);
				isScrollerSelected = false;
				if (Physics.Raycast (ray, out hit) 
				    && hit.collider != null
				    && hit.collider.tag == "Scroller") {
					if (touch.phase == TouchPhase.Began) {
						OnMouseDownEvent (touch.position);
					}

					if (touch.phase == TouchPhase.Moved) {
						OnMouseDragEvent (touch.position);
					}

					if (touch.phase == TouchPhase.Ended) {
						OnMouseEndedEvent (touch.position);
					}
				}
			}
		} else {

			ray = cam.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit) 
			    && hit.collider != null
			    && hit.collider.tag == "Scroller") {
				if (Input.GetMouseButtonDown (0)) {
					OnMouseDownEvent (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
				}
				if (Input.GetMouseButton (0)) {
					OnMouseDragEvent (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
				}

				if (Input.GetMouseButtonUp (0)) {
					OnMouseEndedEvent (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
				}
			}
		}
	}
	void OnMouseDownEvent (Vector2 touch) {
		// X comes from Utils.getX(74f) rather than the pointer, at depth 10, so only vertical
		// movement counts. The drag handler builds the same point, so the offset cancels out.
		offset = gameObject.transform.position - cam.ScreenToWorldPoint(new Vector3(Utils.getX(74f),touch.y,10f));
	}

	public void Reset() {
		transform.localPosition = new Vector3(0f, 1f, 0f);
	}
	void OnMouseDragEvent (Vector2 touch) {
		float maxValue = 1.6f;
		float minValue = 0.3f;
		Vector3 touchPosition = new Vector3( Utils.getX(74f), touch.y, 10f);
		Vector3 scrollPosition = cam.ScreenToWorldPoint(touchPosition) + offset;
		oldPositionY = scrollPosition.y;
		// This compares against the lever's position before it moves. An upward drag clears
		// isLoosingVelocity, a downward one sets it, and equal heights leave it unchanged.
		if (scrollPosition.y > transform.position.y) {
			HeliScript.isLoosingVelocity = false;
		} else if (scrollPosition.y < transform.position.y) {			
			HeliScript.isLoosingVelocity = true;
		}     
		transform.position = scrollPosition;
		float clampedYPos = Mathf.Clamp(transform.localPosition.y, minValue, maxValue);
		transform.localPosition = new Vector3(0f, clampedYPos, 0f);
		// A clamped Y of 1.0 gives 500, the 0.3 floor gives 150 and the 1.6 ceiling gives 800.
		HeliScript.rotation_limit = (int)(rotation_limit * clampedYPos);
		if (HeliScript.isLoosingVelocity) {
			HeliScript.hoverNow = false;
		} else {
			HeliScript.hoverNow = false;
		}
		// The result runs from -0.7 to 0.6 and is zero at the rest height of 1 that Reset and
		// release restore.
		HeliScript.v_2 = clampedYPos - 1f;
	}

	void OnMouseEndedEvent (Vector3 touch) {
		HeliScript.v_2 = 0f;
		transform.localPosition = new Vector3(0f, 1f, 0f);
	}
}
