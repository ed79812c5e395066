/*
 * Drives one hand's crosshair. On each physics step it casts a ray from a fixed screen point into
 * the scene. The hit's tag, and whether that hand already holds something, decide the crosshair
 * colour and which of the pick, burner or fridge buttons is shown. The button handlers pass the
 * last stored hit to ChefController or FridgeOpener, so they act on what the most recent
 * FixedUpdate saw. Two instances can run side by side, told apart by leftCrosshair.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossHair : MonoBehaviour
{
	public bool leftCrosshair;
	public bool handOccupyStatus;
	public LayerMask HittingMask;
	public Image crossHair;
	public ChefController controller;
	public Color NormalClr;
	public Color PickableClr;
	public Color DropableClr;
	public Button PickBtn;
	public Sprite PickSpr;
	public Sprite DropSpr;
	public GameObject BrnrBtn;
	public GameObject FridgeBtn;

	[Header ("Internal Use")]
	public Camera mainCam;
	public Image PickBtnImg;
	/// <summary>
	/// Screen point the ray is cast through, set once in Start to the crosshair's own position.
	/// </summary>
	public Vector3 screenRaycastPosition;
	public FridgeOpener fridgeOpener;

	[Header ("Testing")]
	public Text curAimmingObj;
	Color drawRayColor;
	Ray ray;
	/// <summary>
	/// Last raycast result, kept between FixedUpdate and the button handlers.
	/// </summary>
	RaycastHit hit;

	string handName;

	// Use this for initialization
	void Start ()
	{
		mainCam = Camera.main;
		PickBtnImg = PickBtn.GetComponent<Image> ();
		drawRayColor = new Color (1f, 0.922f, 0.016f, 1f);

		if (leftCrosshair) {
			// Integer division puts the left crosshair a quarter of the way across and halfway up:
			// on a 1920x1080 screen that is (480, 540), and the right one below is (1440, 540).
			GetComponent<RectTransform> ().position = new Vector3 (Screen.width / 4, Screen.height / 2, 0f);
			screenRaycastPosition = new Vector3 (Screen.width / 4, Screen.height / 2, 0f);
		} else {
			GetComponent<RectTransform> ().position = new Vector3 (3 * Screen.width / 4, Screen.height / 2, 0f);
			screenRaycastPosition = new Vector3 (3 * Screen.width / 4, Screen.height / 2, 0f);
		}

		if (leftCrosshair) {
			handName = "Left Hand";
		} else {
			handName = "Right Hand";
		}
	}
	
	void FixedUpdate ()
	{
		// Editor-only ray drawn in drawRayColor. It starts at this crosshair's point but points
		// along the screen-centre ray.
		Debug.DrawRay (mainCam.ScreenPointToRay (screenRaycastPosition).origin, mainCam.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 0f)).direction * controller.rightHandRange, drawRayColor);

		// Looking down past 55 degrees of pitch stretches the reach from 1.5 to 2 units; looking up
		// (a pitch near 360) does not. Both hands share controller.rightHandRange.
		if (mainCam.transform.localEulerAngles.x > 55f && mainCam.transform.localEulerAngles.x < 180f) {
			controller.rightHandRange = 2f;
		} else {
			controller.rightHandRange = 1.5f;
		}
		if (Physics.Raycast (mainCam.ScreenPointToRay (screenRaycastPosition), out hit, controller.rightHandRange, HittingMask)) {
			if (leftCrosshair) {
				handOccupyStatus = controller.leftHandOccupied;
			} else {
				handOccupyStatus = controller.rightHandOccupied;
			}
			// With a free hand only pickups, burners and fridges are targets; with a full hand
			// only a Dropable spot is.
			if (!handOccupyStatus) {
				if (hit.collider.tag == "Pickable") {
					crossHair.color = PickableClr;
					drawRayColor = PickableClr;
					curAimmingObj.text = hit.collider.name;
					PickBtn.gameObject.SetActive (true);
					BrnrBtn.SetActive (false);
					FridgeBtn.SetActive (false);
				} else if (hit.collider.tag == "Burner") {
					crossHair.color = PickableClr;
					drawRayColor = PickableClr;
					curAimmingObj.text = hit.collider.name;
					BrnrBtn.SetActive (true);
					PickBtn.gameObject.SetActive (false);
					FridgeBtn.SetActive (false);
				} else if (hit.collider.tag == "Fridge") {
					crossHair.color = PickableClr;
					drawRayColor = PickableClr;
					curAimmingObj.text = hit.collider.name;
					FridgeBtn.SetActive (true);
					PickBtn.gameObject.SetActive (false);
					BrnrBtn.SetActive (false);
				} else {
					drawRayColor = new Color (1f, 0.922f, 0.016f, 1f);
					crossHair.color = NormalClr;
					curAimmingObj.text = handName;
					PickBtn.gameObject.SetActive (false);
					BrnrBtn.SetActive (false);
					FridgeBtn.SetActive (false);
				}
			} else {
				if (hit.collider.CompareTag ("Dropable")) {
					crossHair.color = DropableClr;
					drawRayColor = DropableClr;
					curAimmingObj.text = "Dropable";
					// Here the pick button serves as the drop action.
					PickBtn.gameObject.SetActive (true);
				} else {
					drawRayColor = new Color (1f, 0.922f, 0.016f, 1f);
					crossHair.color = NormalClr;

					curAimmingObj.text = handName;
					PickBtn.gameObject.SetActive (false);
				}
			}
		} else {
			curAimmingObj.text = handName;
			drawRayColor = new Color (1f, 0.922f, 0.016f, 1f);
			crossHair.color = NormalClr;
			PickBtn.gameObject.SetActive (false);
			BrnrBtn.SetActive (false);
			FridgeBtn.SetActive (false);
		}
	}

	public void PickBtnCall ()
	{
		// Uses the hit from the last physics step, then sets the button sprite from the right
		// hand's new state: PickSpr when occupied, DropSpr when empty.
		controller.Pick (hit);
		if (controller.rightHandOccupied) {
			PickBtnImg.sprite = PickSpr;
		} else {
			PickBtnImg.sprite = DropSpr;
		}
	}

	public void LeftPickBtnCall ()
	{
		controller.LeftPick (hit);
		if (controller.leftHandOccupied) {
			PickBtnImg.sprite = PickSpr;
		} else {
			PickBtnImg.sprite = DropSpr;
		}
	}

	public void BrnrBtnCall ()
	{
		controller.Hearth (hit, leftCrosshair);
	}

	public void FridgeBtnCall ()
	{
		fridgeOpener.OpenOrClose (leftCrosshair, hit);
	}
}
