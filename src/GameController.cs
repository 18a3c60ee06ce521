/*
 * Holds inspector-assigned references to the scene's shared controllers, which other scripts such
 * as ShipEnemy reach through GameController.Instance; Start and Update do nothing.
 */
using UnityEngine;
using GUIAnimator;

public class GameController : Singleton<GameController>
{    
    public GameSceneController GS_Controller;
    public LevelContol levelControl;
	public AutomaticDoorSystem AMDSystem;
	public WeaponBehavior weaponBehave;
	public MainMenu_Controller MM_Controller;
    public AutoTyping A_Typing;
    public LevelManager L_Manager;
	public SoundControl soundControl;
	public InputControl inputContol;
	public ActionCamera actCam;
	public UI_Aim uiaim;
	void Start () 
	{
	
	}
	void Update () 
	{
	
	}
	

}
