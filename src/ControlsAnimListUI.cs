/*
 * Shows an IMGUI picker that drives a character's Animator by integer parameters. Two toolbars
 * choose a set and a category, and each button in the scrolling list writes its 1-based position
 * into the integer parameter named after that set and category. Each fixed step resets those
 * parameters to -1 while the Animator is heading into Base Layer.Idle. When the current state
 * newly becomes Idle, a flag is raised, and on the next fixed step the character's position and
 * rotation are copied from the marker. Start must run first, because every other method uses the
 * cached animator.
 */
using UnityEngine;

public class ControlsAnimListUI : MonoBehaviour
{
	/// <summary>
	/// Its Animator is cached in Start, and its transform is overwritten with the marker's pose
	/// after Idle is re-entered.
	/// </summary>
	public GameObject character;
	/// <summary>
	/// Source of the position and rotation copied onto the character one fixed step after it enters
	/// Idle.
	/// </summary>
	public GameObject characterMarker;

	Animator animator;

	/// <summary>
	/// Layer-0 state from the end of the previous FixedUpdate, compared with the current state to
	/// detect the step on which Idle is entered.
	/// </summary>
	AnimatorStateInfo previousStateInfo;
	/// <summary>
	/// Raised by OnEnterIdleState and consumed at the top of the next FixedUpdate, so the pose copy
	/// lags the Idle entry by one fixed step.
	/// </summary>
	bool debugDoPrevFrame = false;

	// Combat
	int setIdx;
	/// <summary>
	/// One index shared by all three sets, so it carries over when the set changes. For example,
	/// index 7 chosen in Set3 matches no case in Set1's switch (cases 0 to 5), so no list is drawn
	/// until a Set1 tab is clicked.
	/// </summary>
	int animListIdx;
	/// <summary>
	/// A single scroll offset shared by every list, so switching categories keeps the previous
	/// scroll position.
	/// </summary>
	Vector2 animListScrollPosition = Vector2.zero;
	/// <summary>
	/// Toolbar labels whose positions 0, 1 and 2 are the outer switch cases in OnGUI.
	/// </summary>
	string[] setList = {"Set1", "Set2", "Set3"};
	/// <summary>
	/// Category labels for Set1; each position must line up with the inner switch case that passes
	/// the matching parameter name and list.
	/// </summary>
	string[] animList1 = {"Damage", "Death", "Idle", "Rotate", "Run", "Walk"};
	string[] animList2 = {"Attack", "Damage", "Death", "Defense", "Locomotion"};
	string[] animList3 = {"Ambient", "Damage", "Idle", "Jump", "Reactions", "Rotate", "Run", "Walk"};
	/// <summary>
	/// Every integer parameter name that ClearAnimationStates resets, 19 in all (6 + 5 + 8). It
	/// must contain each name OnGUI passes to AnimList, or that parameter is never set back to -1.
	/// </summary>
	string[] animListAll = {
		"Set1Damage", "Set1Death", "Set1Idle", "Set1Rotate", "Set1Run", "Set1Walk", 
		"Set2Attack", "Set2Damage", "Set2Death", "Set2Defense", "Set2Locomotion", 
		"Set3Ambient", "Set3Damage", "Set3Idle", "Set3Jump", "Set3Reactions", "Set3Rotate", "Set3Run", "Set3Walk"
		};
	/// <summary>
	/// Button labels only; the Animator receives a button's position plus one, not its text. These
	/// 34 entries therefore write Set1Damage values 1 to 34.
	/// </summary>
	string[] animList11 = {
		"Action_Unarmed_001_Bumped_Front",
		"Action_Unarmed_001_Col_DeadFall_Front",
		"Action_Unarmed_001_Flinch_FrontA",
		"Action_Unarmed_001_Stn_Fall_Back",
		"Action_Unarmed_002_Bumped_Back",
		"Action_Unarmed_002_Col_DeadFall_Back",
		"Action_Unarmed_002_Flinch_BackA",
		"Action_Unarmed_002_Stn_Prone_Back",
		"Action_Unarmed_007_Stn_Fall_Front",
		"Action_Unarmed_008_Stn_Prone_Front",
		"Action_Unarmed_008_Stn_Prone_Front",
		"Action_Unarmed_019_Stn_LegL_FallB",
		"Action_Unarmed_020_Stn_LegL_ProneB",
		"Action_Unarmed_021_Stn_LegLGetUpB",
		"Action_Unarmed_022_Col_GetUp_Back",
		"Action_Unarmed_022_Stn_LegR_FallB",
		"Action_Unarmed_023_Col_GetUp_Front",
		"Action_Unarmed_023_Stn_LegR_ProneB",
		"Action_Unarmed_024_MvDth_Bdy_Back",
		"Action_Unarmed_024_Stn_LegR_GetUpB",
		"Action_Unarmed_025_HighImpact_Front",
		"Action_Unarmed_026_Col_MvDth_Hd_Back",
		"Action_Unarmed_026_HighImpact_Back",
		"Action_Unarmed_027_Col_MvDth_Hd_Front",
		"Action_Unarmed_028_ColFlnch_OnBack",
		"Action_Unarmed_029_Col_Flnch_OnFront",
		"Action_Unarmed_050_Col_MvDth_ArmL_B",
		"Action_Unarmed_051_Col_MvDth_ArmL_F",
		"Action_Unarmed_052_Col_MvDth_ArmR_B",
		"Action_Unarmed_053_Col_MvDth_ArmR_F",
		"Action_Unarmed_054_Col_MvDth_Legl_B",
		"Action_Unarmed_055_Col_MvDth_LegL_F",
		"Action_Unarmed_056_Col_MvDth_LegR_B",
		"Action_Unarmed_057_Col_MvDth_LegR_F"
	};
	string[] animList12 = {
		"Action_Unarmed_001_Dth_Hd",
		"Action_Unarmed_003_Dth_LwrTorso",
		"Action_Unarmed_005_Dth_Back",
		"Action_Unarmed_007_Dth_ArmL",
		"Action_Unarmed_009_Dth_ArmR",
		"Action_Unarmed_011_Dth_LegL",
		"Action_Unarmed_013_Dth_LegR",
		"Action_Unarmed_015_Dth_Head",
		"Action_Unarmed_017_Dth_LwrTorso",
		"Action_Unarmed_019_Dth_Back",
		"Action_Unarmed_025_Dth_Head",
		"Action_Unarmed_027_Dth_UprTorso",
		"Action_Unarmed_029_Dth_Back",
		"Action_Unarmed_030_Dth_OnFire"
	};
	string[] animList13 = {
		"Action_Unarmed_001_IdleA",
		"Action_Unarmed_001_RdyStnd",
		"Action_Unarmed_004_IdleB",
		"Action_Unarmed_006_IdleC"
	};

	string[] animList14 = {
		"Action_Unarmed_001_TurnR",
		"Action_Unarmed_002_TurnL",
		"Action_Unarmed_003_TurnIntro"
	};

	string[] animList15 = {
		"Action_Unarmed_001_Run_Fwd",
		"Action_Unarmed_001_Sprint",
		"Action_Unarmed_002_Run_R",
		"Action_Unarmed_002_SprintStop",
		"Action_Unarmed_003_Charge",
		"Action_Unarmed_003_RunStop",
		"Action_Unarmed_004_Run_Bwd",
		"Action_Unarmed_005_Run_L",
		"Action_Unarmed_007_ChargeStopped"
	};

	string[] animList16 = {
		"Action_Unarmed_001_Wlk_Fwd",
		"Action_Unarmed_002_Wlk_R",
		"Action_Unarmed_004_WalkBwd",
		"Action_Unarmed_004_WlkStp",
		"Action_Unarmed_005_Wlk_L"
	};

	string[] animList21 = {
		"Melee_Unarmed_Heavy_A1",
		"Melee_Unarmed_Heavy_A2",
		"Melee_Unarmed_Heavy_A3",
		"Melee_Unarmed_Heavy_A4",
		"Melee_Unarmed_Light_A1",
		"Melee_Unarmed_Light_A1_90L",
		"Melee_Unarmed_Light_A1_90R",
		"Melee_Unarmed_Light_A1_180",
		"Melee_Unarmed_Light_A2",
		"Melee_Unarmed_Light_A3",
	};

	string[] animList22 = {
		"Melee_Unarmed_damage_body_front_LtoR",
		"Melee_Unarmed_damage_body_front_RtoL",
		"Melee_Unarmed_heavyDamage_body_front_LowRtoL",
		"Melee_Unarmed_heavyDamage_body_front_LtoR",
		"Melee_Unarmed_heavyDamage_body_front_RtoL",
		"Melee_Unarmed_heavyDamage_body_front_UtoD",
	};

	string[] animList23 = {
		"Melee_Unarmed_front_high_01",
		"Melee_Unarmed_front_left_01",
		"Melee_Unarmed_front_right_01",
	};

	string[] animList24 = {
		"Melee_Unarmed_block",
		"Melee_Unarmed_block_additive",
		"Melee_Unarmed_block_upper",
		"Melee_Unarmed_dodge_backwards",
		"Melee_Unarmed_dodge_forwards",
		"Melee_Unarmed_dodge_left",
		"Melee_Unarmed_dodge_right",
		"Melee_Unarmed_heavyImpact_high",
		"Melee_Unarmed_impact_block",
		"Melee_Unarmed_impact_left",
		"Melee_Unarmed_impact_right",
	};

	string[] animList25 = {
		"Melee_Unarmed_sprint",
		"Melee_Unarmed_idle",
		"Melee_Unarmed_idle_WeightShift_additive",
		"Melee_Unarmed_run_forward",
		"Melee_Unarmed_turn_idle_180",
		"Melee_Unarmed_turn_left",
		"Melee_Unarmed_turn_right",
		"Melee_Unarmed_turn_running_180",
		"Melee_Unarmed_walk_backwards",
		"Melee_Unarmed_walk_forward",
		"Melee_Unarmed_walk_left",
		"Melee_Unarmed_walk_right",
	};


	/// <summary>
	/// The longest list, with 58 entries. Its last button sits at y = 57 * 20 = 1140, which is
	/// inside the 1400-high scroll content set in AnimList.
	/// </summary>
	string[] animList31 = {
		"NPC_Unarmed_001_Ambi_DownAndOut1",
		"NPC_Unarmed_001_Ambi_Emote_1",
		"NPC_Unarmed_001_Ambi_Salesman",
		"NPC_Unarmed_001_Ambi_Talk_Generic",
		"NPC_Unarmed_001_Ambi_TremorReact",
		"NPC_Unarmed_001_AmbiBroadcast_Listen",
		"NPC_Unarmed_001_AmbiScreen_Point",
		"NPC_Unarmed_002_Ambi_Crowd1",
		"NPC_Unarmed_002_Ambi_Cry",
		"NPC_Unarmed_002_Ambi_DownAndOut2",
		"NPC_Unarmed_002_Ambi_Emote_2",
		"NPC_Unarmed_002_Ambi_SaleCiv1",
		"NPC_Unarmed_002_Ambi_Talk_Generic",
		"NPC_Unarmed_002_Ambi_TremorReact",
		"NPC_Unarmed_002_AmbiBroadcast_Listen",
		"NPC_Unarmed_002_AmbiScreen_Look",
		"NPC_Unarmed_003_Ambi_Crowd2",
		"NPC_Unarmed_003_Ambi_Emote_3",
		"NPC_Unarmed_003_Ambi_Music_Listen",
		"NPC_Unarmed_003_Ambi_SaleCiv2",
		"NPC_Unarmed_003_Ambi_ScanWall",
		"NPC_Unarmed_003_Ambi_Talk_Generic",
		"NPC_Unarmed_003_Ambi_WallLean",
		"NPC_Unarmed_003_AmbiBroadcast_ListenCr",
		"NPC_Unarmed_003_AmbiScreen_Look",
		"NPC_Unarmed_004_Ambi_Crowd3",
		"NPC_Unarmed_004_Ambi_Emote_4",
		"NPC_Unarmed_004_Ambi_Music_Listen",
		"NPC_Unarmed_004_Ambi_SaleCiv3",
		"NPC_Unarmed_004_Ambi_Talk_Angry",
		"NPC_Unarmed_004_Ambi_WallLean",
		"NPC_Unarmed_004_AmbiBroadcast_ListenCr",
		"NPC_Unarmed_004_AmbiScreen_Celebrate",
		"NPC_Unarmed_005_Ambi_Crowd4",
		"NPC_Unarmed_005_Ambi_SaleCiv4",
		"NPC_Unarmed_005_Ambi_Talk_Angry",
		"NPC_Unarmed_005_Ambi_WallLean",
		"NPC_Unarmed_005_AmbiBroadcast_ReactPos",
		"NPC_Unarmed_005_AmbiScreen_Celebrate",
		"NPC_Unarmed_006_Ambi_Crowd5",
		"NPC_Unarmed_006_Ambi_Talk_Upset",
		"NPC_Unarmed_006_Ambi_WallLean1m",
		"NPC_Unarmed_006_AmbiBroadcast_ReactPos",
		"NPC_Unarmed_006_AmbiScreen_Cheer",
		"NPC_Unarmed_007_Ambi_Crowd6",
		"NPC_Unarmed_007_Ambi_Talk_Upset",
		"NPC_Unarmed_007_AmbiBroadcast_ReactNeg",
		"NPC_Unarmed_007_AmbiScreen_Cheer",
		"NPC_Unarmed_008_Ambi_Talk_Upset",
		"NPC_Unarmed_008_AmbiBroadcast_ReactNeg",
		"NPC_Unarmed_008_AmbiScreen_Cheer",
		"NPC_Unarmed_009_Ambi_Talk_Concern",
		"NPC_Unarmed_009_AmbiBroadcast_ReactNeg",
		"NPC_Unarmed_009_AmbiScreen_Dejected",
		"NPC_Unarmed_010_Ambi_Talk_Threaten",
		"NPC_Unarmed_010_Ambi_WallLean",
		"NPC_Unarmed_011_Ambi_Talk_Defensive",
		"NPC_Unarmed_013_Ambi_WallLean1mA"
	};

	string[] animList32 = {
		"NPC_Unarmed_003_Flnch_ArmShotR",
		"NPC_Unarmed_004_Flnch_ArmShotL",
		"NPC_Unarmed_019_Stn_LegL_FallB",
		"NPC_Unarmed_020_Stn_LegL_ProneB",
		"NPC_Unarmed_021_Stn_LegL_GetUpB",
		"NPC_Unarmed_022_Col_GetUp_Back",
		"NPC_Unarmed_022_Stn_LegR_FallB",
		"NPC_Unarmed_023_Col_GetUp_Front",
		"NPC_Unarmed_023_Stn_LegR_ProneB",
		"NPC_Unarmed_024_Stn_LegR_GetUpB"
	};

	string[] animList33 = {
		"NPC_Unarmed_001_Idle"
	};

	string[] animList34 = {
		"NPC_Unarmed_007_Jump_Lnd",
		"NPC_Unarmed_008_Jmp_Vrt_fall"
	};

	string[] animList35 = {
		"NPC_Unarmed_001_Bumped_Front",
		"NPC_Unarmed_002_Bumped_Back",
		"NPC_Unarmed_003_Dive_Left",
		"NPC_Unarmed_004_Dive_Right",
		"NPC_Unarmed_005_Bumped_FrontB",
		"NPC_Unarmed_006_Bumped_BackB",
		"NPC_Unarmed_010_Fright_FrontA",
		"NPC_Unarmed_011_Fright_FrontB",
		"NPC_Unarmed_012_Fright_FrontC",
		"NPC_Unarmed_020_Fright_BackA",
		"NPC_Unarmed_021_Fright_BackB",
		"NPC_Unarmed_022_Fright_BackC",
		"NPC_Unarmed_030_Fright_BackOffA",
		"NPC_Unarmed_031_Fright_BackOffB",
		"NPC_Unarmed_040_Fright_Turn180",
		"NPC_Unarmed_041_Fright_Turn180",
		"NPC_Unarmed_042_Fright_Turn180",
		"NPC_Unarmed_050_Fright_DownNOut"
	};

	string[] animList36 = {
		"NPC_Unarmed_001_TurnR",
		"NPC_Unarmed_002_TurnL",
		"NPC_Unarmed_003_TurnIntro"
	};

	string[] animList37 = {
		"NPC_Unarmed_001_RunA",
		"NPC_Unarmed_002_RunB",
		"NPC_Unarmed_003_RunC",
		"NPC_Unarmed_003_RunStop",
		"NPC_Unarmed_004_RunD",
		"NPC_Unarmed_004_RunStop",
		"NPC_Unarmed_005_RunE",
		"NPC_Unarmed_005_RunStop",
		"NPC_Unarmed_006_RunF"
	};

	string[] animList38 = {
		"NPC_Unarmed_001_Walk",
		"NPC_Unarmed_004_WlkStp",
		"NPC_Unarmed_006_Walk",
		"NPC_Unarmed_007_Walk",
		"NPC_Unarmed_008_Walk",
		"NPC_Unarmed_009_Walk",
		"NPC_Unarmed_011_Walk",
		"NPC_Unarmed_012_Walk"
	};

	/// <summary>
	/// Caches the Animator once; FixedUpdate, OnGUI and AnimList all use it without a null check.
	/// </summary>
	void Start ()
	{
		animator = character.GetComponent<Animator>();
	}

	/// <summary>
	/// Steps run in this order each fixed step. First, any pending pose copy is applied. Then
	/// parameters are cleared if a transition to Idle is under way, and the layer-0 state is read.
	/// Next, the Idle bool is dropped once the Idle state is reached, and entry into Idle is
	/// detected. Finally, the state is stored for the next comparison.
	/// </summary>
	void FixedUpdate ()
	{
		//debugger
		if(debugDoPrevFrame)
		{
			// The character is placed exactly on the marker, discarding any drift from the
			// animation that just finished.
			character.transform.position = characterMarker.transform.position;
			character.transform.rotation = characterMarker.transform.rotation;
			debugDoPrevFrame = false;
		}

		// Reset all action animations when idle.
		ClearAnimationStates();

		//current state
		AnimatorStateInfo curStateInfo = animator.GetCurrentAnimatorStateInfo (0);

		//debugger
		if(animator.GetBool("Idle") && curStateInfo.IsName("Base Layer.Idle"))
			animator.SetBool("Idle", false);

		//checking if previous was same (and everything was really done)
		if(!previousStateInfo.IsName("Base Layer.Idle") && curStateInfo.IsName("Base Layer.Idle"))
		{
			// This runs only on the step where the previous state was not Idle and the current one
			// is, so staying in Idle does not raise the flag again.
			OnEnterIdleState();
		}
		// Must come after the comparison; storing earlier would make previous and current equal,
		// and the Idle entry would never be seen.
		previousStateInfo = curStateInfo;
	}

	/// <summary>
	/// GUI.Toolbar returns the newly clicked index or the one passed in, so setIdx and animListIdx
	/// keep their selection between calls.
	/// </summary>
	void OnGUI ()
	{
		setIdx = GUI.Toolbar (new Rect(10, 10, 400, 20), setIdx, setList);

		switch(setIdx) 
		{
			case 0:
				animListIdx = GUI.Toolbar (new Rect (10, 30, 400, 20), animListIdx, animList1); 
				switch(animListIdx) 
				{
					case 0: AnimList("Set1Damage", animList11); break;
					case 1: AnimList("Set1Death", animList12); break;
					case 2: AnimList("Set1Idle", animList13); break;
					case 3: AnimList("Set1Rotate", animList14); break;
					case 4: AnimList("Set1Run", animList15); break;
					case 5: AnimList("Set1Walk", animList16); break;
				}
				break;
			case 1: 
				animListIdx = GUI.Toolbar (new Rect (10, 30, 400, 20), animListIdx, animList2); 
				switch(animListIdx) 
				{
					case 0: AnimList("Set2Attack", animList21); break;
					case 1: AnimList("Set2Damage", animList22); break;
					case 2: AnimList("Set2Death", animList23); break;
					case 3: AnimList("Set2Defense", animList24); break;
					case 4: AnimList("Set2Locomotion", animList25); break;
				}
				break;
			case 2: 
				// Wider than the other category toolbars because Set3 has eight tabs instead of
				// five or six.
				animListIdx = GUI.Toolbar (new Rect (10, 30, 550, 20), animListIdx, animList3); 
				switch(animListIdx) 
				{
					case 0: AnimList("Set3Ambient", animList31); break;
					case 1: AnimList("Set3Damage", animList32); break;
					case 2: AnimList("Set3Idle", animList33); break;
					case 3: AnimList("Set3Jump", animList34); break;
					case 4: AnimList("Set3Reactions", animList35); break;
					case 5: AnimList("Set3Rotate", animList36); break;
					case 6: AnimList("Set3Run", animList37); break;
					case 7: AnimList("Set3Walk", animList38); break;
				}
				break;
		}
	}

	/// <summary>
	/// Only raises the flag; FixedUpdate applies the pose copy on its next step.
	/// </summary>
	void OnEnterIdleState()
	{ 
		debugDoPrevFrame = true;
	}

	/// <summary>
	/// GetNextAnimatorStateInfo describes the target of a layer-0 transition, so a reset happens
	/// only while the Animator is moving toward Base Layer.Idle. Take pressing the third Set1Idle
	/// button: it writes 3. When a transition to Idle begins, 3 &gt;= 0, so the parameter becomes
	/// -1. Values of 0 or above are all cleared, and parameters already at -1 are left alone.
	/// </summary>
	void ClearAnimationStates()
	{
		// Read once before the loop, because the same transition target applies to all 19
		// parameters.
		AnimatorStateInfo nextStateInfo = animator.GetNextAnimatorStateInfo (0);

		foreach (string animState in animListAll)
		{
			if(animator.GetInteger(animState) >= 0 && nextStateInfo.IsName("Base Layer.Idle"))
				animator.SetInteger(animState, -1);
		}
	}

	/// <summary>
	/// Draws one 20-pixel-high button per entry of optList inside a scroll view. A click writes the
	/// button's 1-based position into the integer parameter optName, so buttons never write 0 or
	/// -1.
	/// </summary>
	void AnimList(string optName, string[] optList)
	{
		// The view is 350x500 on screen over 330x1400 of content, which holds at most 70 buttons
		// at 20 pixels each before later ones fall outside the scrollable area.
		animListScrollPosition = GUI.BeginScrollView (new Rect (10, 50, 350, 500), animListScrollPosition, new Rect (0, 0, 330, 1400));
		
		// j is the button's index in optList and k its y offset in the content. They advance
		// together, so button j is drawn at y = 20 * j.
		int j = 0;
		int k = 0;
		foreach (string combatOption in optList) 
		{
			if(GUI.Button (new Rect(10, k, 300, 20), combatOption)) {
				// The value is j + 1: the first button writes 1 and the fifth writes 5.
				animator.SetInteger(optName, j+1);
			}
			j++;
			k += 20;
		}
		
		// Must pair with the BeginScrollView above on every call, or IMGUI's layout stack is left
		// unbalanced.
		GUI.EndScrollView ();
	}


}
