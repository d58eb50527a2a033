using UnityEngine;

/// <summary>
/// Food drag handler with separate touch routes and a static center reference.
/// </summary>
public class scriptPrefabFood_o : MonoBehaviour {//This script governs the food object(set food). 
	
	public bool moving;
	public bool sthIsMoving;
	public bool up;
	public Vector3 tchPos;
	public Touch tch;
	/// <summary>
	/// Static, so every instance shares the last found controller.
	/// </summary>
	public static GameObject centerCtrl;
	public scriptFoodControler foodCtrl;
	public int foodType;
	public float eatAreaSizeX,eatAreaSizeY;

	private Camera camera;


	void Start ()//some script-base initialization
	{
		centerCtrl = GameObject.FindWithTag ("centerControl");
		foodCtrl = centerCtrl.GetComponent<scriptFoodControler> ();
		camera = Camera.mainCamera;
		animation.Play ("prefabFoodOut");
		moving = false;
	}
	void Update ()
	{
		checkTch ();//a function to simulate mouseButtonGetDown etc in touch screen mode. Because that in touch, Mouse position and button are both 'null'.
		tchPos = camera.ScreenToWorldPoint (Input.mousePosition);
		if(moving){
			transform.position=tchPos;//the object will trace the position of mouse/touch.
		}
	}



	void  OnMouseDown (){//when detect mouse/touch is down on the object
			// Caches the area here; checkIfEaten uses the stored size and does not fetch it again.
			getNewEatAreaSize();//the eat area size might change in real time
			if (foodCtrl.sthIsMoving || foodCtrl.menuOpened) {//some food is being dragged somewhere
						moving = false;
			this.gameObject.GetComponent<scriptPosZFood> ().isMoving = false;	//still no food being dragged to eat zone.
				} else if (!foodCtrl.sthIsMoving && !foodCtrl.menuOpened) {//when no food is being dragged
						moving = true;//yeah this food is being dragged now!
			this.gameObject.GetComponent<scriptPosZFood> ().isMoving = true;//positionZ becomes -200
						foodCtrl.sthIsMoving = true;//still a dragging is happening now
				}
	}

	void  OnMouseUp (){
		GameObject animal = GameObject.FindWithTag ("animal");
		moving = false;//yeah food not being dragged
		this.gameObject.GetComponent<scriptPosZFood> ().isMoving = false;//no food is being dragged so the 'isMoving'=false. because the other food script got the right about it
		foodCtrl.sthIsMoving = false;	
		var newPosZ = (transform.position.y - 480)/10;
		transform.position = new Vector3 (transform.position.x, transform.position.y, newPosZ);
		if(checkIfEaten ()){//if the food is in the eatArea
			centerCtrl.GetComponent<scriptFoodControler>().foodCount--;//if the food has been eaten, no food is there to prohibit other food to be dragged/touched
			up = centerCtrl.GetComponent<scriptLevelControler>().expAdd(foodType);
			if(up&&!centerCtrl.GetComponent<scriptLevelControler>().gameOver){//exp added &level up
			animal.GetComponent<scriptShadowAndAnimal>().stateIndex=3;
				animal.GetComponent<scriptShadowAndAnimal>().counter=0;
			}else{//not level up
			animal.GetComponent<scriptShadowAndAnimal>().stateIndex=2;//eat happy
				animal.GetComponent<scriptShadowAndAnimal>().counter=0;
					Destroy(transform.parent.gameObject);
			}
		}else if(foodCtrl.menuOpened){
			transform.localPosition=new Vector3 (0,0,0);
		}else{//if not eaten
			animation.Play ("prefabFoodRelease");//the food is dragged to somewhere
		}
	}
	void checkTch(){//a touch near the food starts a drag; when all touches end the food is released.
		if (Input.touchCount != 0) {//when a finger touches the screen
						tch=Input.GetTouch (0);
						tchPos=camera.ScreenToWorldPoint(tch.position);
						
						// Every frame with any touch inside 70 units calls OnTouchDown again while
						// not moving.
						if (new Vector2(tchPos.x-transform.position.x,tchPos.y-transform.position.y).sqrMagnitude<=4900&&!moving) {//if this food has not been dragged yet:
										OnTouchDown ();
						}
				}else if (moving && Input.touchCount == 0 && !Input.GetMouseButton (0)) {//w8 that touch ends
						OnTouchUp ();
				}

	}
	void getNewEatAreaSize(){
		eatAreaSizeX = foodCtrl.getEatArea (0);//the eat area size in X
		eatAreaSizeY = foodCtrl.getEatArea (1);//Y
	}
	void OnTouchDown(){
				// Eat area must be fresh before checkIfEaten in OnTouchUp.
				getNewEatAreaSize();//the eat area size might change in real time
			if (foodCtrl.sthIsMoving || foodCtrl.menuOpened) {//some food is being dragged somewhere
						moving = false;
						this.gameObject.GetComponent<scriptPosZFood> ().isMoving = false;	//still no food being dragged to eat zone.
						
				} else if (!foodCtrl.sthIsMoving && !foodCtrl.menuOpened) {//when no food is being dragged
						moving = true;//yeah this food is being dragged now!
						this.gameObject.GetComponent<scriptPosZFood> ().isMoving = true;//positionZ becomes- 200
						foodCtrl.sthIsMoving = true;//still a dragging is happening now
				}
		}
	
	void OnTouchUp(){
			GameObject animal = GameObject.FindWithTag ("animal");
			moving = false;//yeah food not being dragged
			this.gameObject.GetComponent<scriptPosZFood> ().isMoving = false;//no food is being dragged so the 'isMoving'=false. because the other food script got the right about it
			foodCtrl.sthIsMoving = false;	
			var newPosZ = (transform.position.y - 480)/10;
			transform.position = new Vector3 (transform.position.x, transform.position.y, newPosZ);
			if(checkIfEaten ()){//if the food is in the eatArea
			// Clamps at zero so repeated releases cannot drive foodCount negative.
			if(centerCtrl.GetComponent<scriptFoodControler>().foodCount>0){
				centerCtrl.GetComponent<scriptFoodControler>().foodCount--;}
			else{
				centerCtrl.GetComponent<scriptFoodControler>().foodCount=0;
			}
				up = centerCtrl.GetComponent<scriptLevelControler>().expAdd(foodType);

			// A level-up keeps the food so the level-up state (3) plays; otherwise the food is
			// destroyed.
			if(up&&!centerCtrl.GetComponent<scriptLevelControler>().gameOver){//exp added &level up
			animal.GetComponent<scriptShadowAndAnimal>().stateIndex=3;
				animal.GetComponent<scriptShadowAndAnimal>().counter=0;
			}else{//not level up
			animal.GetComponent<scriptShadowAndAnimal>().stateIndex=2;//eat happy
				animal.GetComponent<scriptShadowAndAnimal>().counter=0;
					Destroy(transform.parent.gameObject);
		
			}
		}else if(foodCtrl.menuOpened){
			transform.localPosition=new Vector3 (0,0,0);
		}else{//if not eaten
						animation.Play ("prefabFoodRelease");//the food is dragged to somewhere
				}
	}
	/// <summary>
	/// True when the food's own position is within eatAreaSize of the center on both axes and the
	/// animal is not eating.
	/// </summary>
	public bool checkIfEaten(){
		var posDelX = transform.position.x - centerCtrl.transform.position.x;//distance:X
		var posDelY = transform.position.y - centerCtrl.transform.position.y;//Y

		if(posDelX<0){//we need positive x&y ony
			posDelX*=-1;
		}
		if(posDelY<0){
			posDelY*=-1;
		}
		if(posDelX <= eatAreaSizeX && posDelY <= eatAreaSizeY && !foodCtrl.isEating)//if food dragged into eat zone, mark it
			return true;
		return false;
}
}
