using UnityEngine;

public class scriptPrefabFood : MonoBehaviour {
	
	public bool moving, up;
	public Vector3 tchPos;
	public Touch tch;
	public GameObject centerCtrl, AnimalHost;
	public scriptFoodControler foodCtrl;
	public scriptShadowAndAnimal Animal;
	public int foodType, lastTouchCounts;
	public float eatAreaSizeX, eatAreaSizeY;

	/// <summary>
	/// The main camera, read in Awake once the scene is ready.
	/// </summary>
	private Camera camera;


	

	void Awake ()//get a hold of some objects
	{
		centerCtrl = GameObject.FindWithTag ("centerControl");
		foodCtrl = centerCtrl.GetComponent<scriptFoodControler> ();
		AnimalHost = GameObject.FindWithTag ("animal");
		Animal = AnimalHost.GetComponent<scriptShadowAndAnimal> ();
		camera = Camera.mainCamera;
	}
	void Start ()//some script-base initialization
	{

		lastTouchCounts = 0;
		animation.Play ("prefabFoodOut");
		moving = false;
	}
	void Update ()
	{

		checkTch ();
		tchPos = camera.ScreenToWorldPoint (Input.mousePosition);
		if(moving){
			transform.position=tchPos;//the object will trace the position of mouse/touch.
		}
	}



	void  OnMouseDown (){//when detect mouse/touch is down on the object

		// Touching the eat area starts feeding (tick) instead of a drag.
		if (intheEatArea (tchPos)) {//food placed in eatArea
			Animal.tick=true;			
		} else if (foodCtrl.sthIsMoving || foodCtrl.menuOpened) {	//food not in eatArea & sthIsMoving (some other food object is dragging) or menu is ON
						moving = false;
						this.gameObject.GetComponent<scriptPosZFood> ().isMoving = false;	
				} else if (!foodCtrl.sthIsMoving && !foodCtrl.menuOpened) {
						moving = true;
						this.gameObject.GetComponent<scriptPosZFood> ().isMoving = true;
						foodCtrl.sthIsMoving = true;
				}
	}

	void  OnMouseUp (){
		moving = false;
		this.gameObject.GetComponent<scriptPosZFood> ().isMoving = false;
		foodCtrl.sthIsMoving = false;	
		// Brings back the y-based depth right away, instead of waiting for the next LateUpdate.
		var newPosZ = (transform.position.y - 480)/10;
		transform.position = new Vector3 (transform.position.x, transform.position.y, newPosZ);
		
		// During tick, release inside the area completes the bite (tock); release outside cancels
		// it.
		if(Animal.tick){//animal currently eating. because when 'tick', touch/click is released 
			if(intheEatArea(tchPos)){//but this food was still held in the eat area
					Animal.tock=true;
			}else{//food is not held in eat area. 
				Animal.tick=false;
				Animal.tock=false;
			}
		}else if(intheEatArea (transform.position)){//if the food is in the eatArea
			centerCtrl.GetComponent<scriptFoodControler>().foodCount--;//not animation but mechanical 
			// foodCount is decremented before the exp call.
			up = centerCtrl.GetComponent<scriptLevelControler>().expAdd(foodType);
			// On level-up the food object is kept; only the animal state changes.
			if(up&&!centerCtrl.GetComponent<scriptLevelControler>().gameOver){//exp added &level up
				Animal.stateIndex=3;
				Animal.counter=0;
			}else{//not level up
				Animal.stateIndex=2;//eat happy
				Animal.counter=0;
				// Destroys the parent, which holds this food.
				Destroy(transform.parent.gameObject);
			}
		}else if(foodCtrl.menuOpened){//food is not in eat area. & meun is open
			// Returns the food to its holder if it was dropped while the menu is open.
			transform.localPosition=new Vector3 (0,0,0);
		}else{//food not in the eat area
			animation.Play ("prefabFoodRelease");//drag the food to somewhere
		}
	}
	/// <summary>
	/// Touch handling by hand: the touch routes call OnMouseDown/OnMouseUp directly.
	/// </summary>
	void checkTch(){//we only allow one touch to control food.That's why we check for if touch count changes.
		if (Input.touchCount == 1) {//when one finger touch on screen
						lastTouchCounts = 1;
						tch=Input.GetTouch (0);
						tchPos=camera.ScreenToWorldPoint(tch.position);
						if(!foodCtrl.sthIsMoving){//and no food is dragged:
								if(intheEatArea(tchPos)){//the position is in eatArea
									foodCtrl.sthIsMoving=true;
									Animal.tick=true;
								}else if (new Vector2(tchPos.x-transform.position.x,tchPos.y-transform.position.y).sqrMagnitude<=4900&&!moving) {//if this food has not been dragged yet and if touch begin on food:
										OnMouseDown ();
								}
				}
		} else if (moving && Input.touchCount == 0 && !Input.GetMouseButton (0)) {//w8 that touch ends
				OnMouseUp ();
		} else if (Input.touchCount == 0 && Animal.tick) {
			Animal.tock=true;
			foodCtrl.sthIsMoving=false;
		}else if (Input.touchCount > 1) {//when we have more than one finger touch
						if (Input.touchCount >= lastTouchCounts) {//we still have more than 1 touch
								lastTouchCounts = Input.touchCount;
						} else if (Input.touchCount < lastTouchCounts && moving) {//we have fewer touches than before.then release the food in different ways:
								OnMouseUp ();
				} 
		} 
	}
	void getNewEatAreaSize(){
		eatAreaSizeX = foodCtrl.getEatArea (0);//the eat area size in X
		eatAreaSizeY = foodCtrl.getEatArea (1);//Y
	}
	/// <summary>
	/// Axis-aligned box check. It is re-read each call because the area can change, and it is
	/// always false while eating.
	/// </summary>
	public bool intheEatArea(Vector3 posToCheck){
		getNewEatAreaSize ();
		var posDelX = posToCheck.x - centerCtrl.transform.position.x;//distance:X
		var posDelY = posToCheck.y - centerCtrl.transform.position.y;//Y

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
