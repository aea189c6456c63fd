using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
	//this is a timer for objects like gun bullets that
	//are too small to reliably hit the collider of their target
	//so their life must be limited to a certain amount of time before
	//destruction
	public float timeOut = 1.0f;
	public bool detachChildren = false;
	
	void Awake()
	{
		// timeOut is read once here, so changing it after Awake has no effect.
		Invoke("DestroyNow", timeOut);
	}
	
	void DestroyNow()
	{
		if (detachChildren) {
			// Children are detached first so they outlive this object.
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}

[AddComponentMenu("Camera-Control/Smooth Follow")]
[System.Serializable]
public class SmoothFollowOld : MonoBehaviour
{
	// The target we are following.
	public Transform target;

	// The distance in the x-z plane to the target.
	public float distance = 70.0f;

	// The height we want the camera to be above the target.
	public float height = 20.0f;

	// Height damping.
	public float heightDamping = 2.0f;

	// Rotation damping.
	public float rotationDamping = 3.0f;

	public GameObject tempObj;

	float wantedRotationAngle;
	float wantedHeight;

	Quaternion currentRotation;
	float currentRotationAngle;
	float currentHeight;


	// camera control vars
	float angle_offsetX = 0;
	float height_offsetY = 0;
	


	Vector3 touch1;
	Vector3 touch2;

	public int platform;

	//protect the control buttons
	public Rect rect1 ;
	public Rect rect2 ;
	public Rect rect3 ;

	public GameObject MUIPanel;
	public GameObject MUICompleto;

	void Start(){ 
		//verifica platform
		platform = (int)Application.platform;


		rect1 = new Rect(getX(0), getY(200) , getX(290), getY(280));//CONTROL_UP MANHA
		rect2 =  new Rect(getX(570), getY(340) , getX(260), getY(140));//CONTROL_DOWN ATENCAO
		rect3 =  new Rect(getX(680), getY(200) , getX(120), getY(160));//BAU


		MUIPanel = GameObject.Find("MUI_Panel");
		MUICompleto = GameObject.Find("MUICompleto");

		tempObj = GameObject.FindGameObjectWithTag("Player");
		target = tempObj.transform;
		height_offsetY = 35.0f;
		
	}

	public  void SetTarget(Transform obj) {
		target = obj;
		angle_offsetX = 0;
		height_offsetY = height;
	}


	//camera control
	void Update()
	{	
		// The height field grows by 0.01 per frame up to 45, the drag's top, so a later SetTarget
		// starts from a raised offset.
		height = Mathf.Min(height + .01f, 45f);

		int distance_touch_x;
		int distance_touch_x2;
		int distance_touch_y;
		int distance_touch_y2;

		// Desktop players and editors take the mouse path. iPhone and Android read touches.
		if (platform != (int)RuntimePlatform.IPhonePlayer && platform != (int)RuntimePlatform.Android){
			// Rects use a top-left origin, so the y value is flipped before testing. A drag only
			// counts when the pointer is outside all three button areas.
			if(!rect1.Contains (new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				if(!rect2.Contains (new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					if(!rect3.Contains (new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))

					{

				if(Input.GetMouseButtonDown(0))
				{
					touch1 = Input.mousePosition;
					touch2 = Input.mousePosition;
				}

				if (Input.GetMouseButton(0))
				{
					distance_touch_x= (int)touch1.x;
					distance_touch_x2 = (int)Input.mousePosition.x;

					distance_touch_y = (int)touch2.y;
					distance_touch_y2 = (int)Input.mousePosition.y;


					// Integer division truncates, so a 3-pixel horizontal drag turns the camera by
					// 1 degree. A 20-pixel upward drag lowers the height offset by 1.
					angle_offsetX += (distance_touch_x2 - distance_touch_x)/2;
					height_offsetY -= (distance_touch_y2 - distance_touch_y)/20f;

				// The mouse drag keeps the height offset within 0 to 45.
				if (height_offsetY < 0)
						height_offsetY = 0;

					if (height_offsetY > 45f)
						height_offsetY = 45f;

					rotationDamping = 3;
					heightDamping = 3;

	
					// The anchor is reset every frame, so the next frame measures only new
					// movement.
					touch1 = Input.mousePosition;
					touch2 = Input.mousePosition;

					
				}
			}
			
		}
		else{
			// The loop runs only when exactly one touch is present, so multi-finger input is
			// ignored.
			for(int i=0;i<Input.touchCount&&Input.touchCount==1;i++)
			{
				// guarda o touch na variavel
				Touch touch = Input.GetTouch(i);
				if(!rect1.Contains (new Vector2(touch.position.x, Screen.height - touch.position.y)))
					if(!rect2.Contains (new Vector2(touch.position.x, Screen.height - touch.position.y)))
						if(!rect3.Contains (new Vector2(touch.position.x, Screen.height - touch.position.y)))
					{
						if(touch.phase == TouchPhase.Began)
						{
							touch1 = touch.position;
							touch2 = touch.position;
						}
						
						if (touch.phase == TouchPhase.Moved)
						{
							
							distance_touch_x= (int)touch1.x;
							distance_touch_x2 = (int)Input.mousePosition.x;
							
							distance_touch_y = (int)touch2.y;
							distance_touch_y2 = (int)Input.mousePosition.y;
							
							
							angle_offsetX += (distance_touch_x2 - distance_touch_x)/2;
							height_offsetY += (distance_touch_y2 - distance_touch_y)/20f;

							// The touch drag keeps the height offset within 3 to 45.
							if (height_offsetY < 3)
								height_offsetY =3;
							
							if (height_offsetY > 45f)
								height_offsetY = 45f;
							
							rotationDamping = 6;
							heightDamping = 6;

							touch1 = touch.position;
							touch2 = touch.position;
							

						}
					}
			}
		}
	}

	

	//camera behind
	void LateUpdate ()
	{
		// Early out if we don't have a target
		if (!target)
			return;

		wantedRotationAngle = target.eulerAngles.y + angle_offsetX;
		wantedHeight = target.position.y + height_offsetY;
		
		currentRotationAngle = transform.eulerAngles.y;
		currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// The height set here is overwritten below with the damped height.
		transform.position -= currentRotation * Vector3.forward * distance;

		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

		// Always look at the target
		transform.LookAt (target);
	}

	void OnGUI(){
		
	}

	public  float getX(float valX)
	{
		// This maps a coordinate on an 800x480 layout to the current screen. For example, 400 on a
		// 1600-pixel-wide screen gives 800.
		float percentX = (valX / 800) * 100;
		return (percentX / 100f) * Screen.width;
	}
	
	public  float getY(float valY)
	{
		float percentY = (valY / 480) * 100;
		return (percentY / 100f) * Screen.height;
	}
}
