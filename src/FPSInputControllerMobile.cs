/*
 * Each frame, reads the aim pad's drag direction into aimdir and the move pad's touch direction,
 * and draws the aim pad during GUI passes.
 */
using UnityEngine;







public class FPSInputControllerMobile : MonoBehaviour 
{

	public TouchScreenVal touchMove;
	public TouchScreenVal touchAim;
	public TouchScreenVal touchJump;


	public Texture2D ImgButton;	


	/// <summary>
	/// Overwritten every Update, so it always holds the latest frame's aim drag.
	/// </summary>
	public Vector2 aimdir;

	//Game Settings
	public float TouchSensMult = 0.05f;
		
	void Start ()
	{
	
	}
	
	void Update ()
	{
		
		//Calc Directions From The Analog Pads
		aimdir = touchAim.OnDragDirection(true);
		Vector2 move = touchMove.OnTouchDirection(false);
				
			
	}
	
	void OnGUI()
	{
		
				//AIM
				touchAim.Draw();


	}



}
