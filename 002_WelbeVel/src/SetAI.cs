/*
 * Chooses a Behavior Designer external tree for an AI unit from the AI list by the aiType enum
 * value, and fills that tree's variables from inspector fields. Because the script runs in edit
 * mode, Update keeps the child BehaviorTree pointed at the chosen tree while editing, but only
 * outside play mode. In play mode, Start assigns the tree once and then calls SetVariables. The
 * Shared fields hold staging values whose Value is passed to SetVariableValue under names the
 * trees must declare. The AI list must hold its trees in the same order as the AIType values.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using WelbeVel;


[System.Serializable] 
[ExecuteInEditMode]
public class SetAI : MonoBehaviour
{
    //Public
    public bool assignAiType = true;
    public AIType aiType;
	public bool SetSpeed;
    public float Speed = 20.0f;
	public bool SetTargetTag;
	public string TargetTag;
	public GameObject ConvoyWayPoint;
	public bool ConvoyIsAlone = true;
	public GameObject ConvoyToDefend;
	public bool ConvoyRouteToTarget;
	public bool GetPosFromGlobalVar;
	public bool MoveToAttackPosition;
    public Transform InvaderAttackPosition;
    public List<GameObject> PatrolWayPoints = new List<GameObject>();
    public List<GameObject> ConvoyRoute = new List<GameObject>();
    public List<ExternalBehaviorTree> AI = new List<ExternalBehaviorTree>();

    //Private
    private BehaviorTree behavoirTree;
    private ExternalBehaviorTree aiTree;

    //Shared
    [HideInInspector]public SharedGameObjectList _PatrolWayPoints;
	[HideInInspector]public SharedGameObjectList _ConvoyRoute;
    [HideInInspector] public SharedGameObject _ConvoyWayPoint;
    [HideInInspector] public SharedGameObject _ConvoyToDefend;
	[HideInInspector] public SharedBool _ConvoyIsAlone;
	[HideInInspector] public SharedBool _ConvoyRouteToTarget;
	[HideInInspector] public SharedBool _InvaderGetPosFromGlobalVar;
    [HideInInspector] public SharedTransform _InvaderAttackPosition;
	[HideInInspector] public SharedString _TargetTag;
    [HideInInspector] public SharedFloat _Speed;



    void Start()
    {
        if (Application.isPlaying == true)
        {
            if (assignAiType == true)
            {
                // The enum cast to int is used as an index into AI, so each AIType value needs an
                // entry at that position. The BehaviorTree may be on this object or on a child.
                aiTree = AI[(int)aiType];
                behavoirTree = GetComponentInChildren<BehaviorTree>();
                behavoirTree.ExternalBehavior = aiTree;
                SetVariables();
            }
        }
    }

	void Update ()
	{
		if (Application.isPlaying == false)
		{
			if (assignAiType == true)
			{
				aiTree = AI[(int)aiType];
				behavoirTree = GetComponentInChildren<BehaviorTree>();
				behavoirTree.ExternalBehavior = aiTree;
			}
		}
	}
		


	//Sets all the external behavior tree variables
    private void SetVariables()
    {
        // Runs first, so the object name carries the AI type before the tree is filled.
        SetName();

        // Set Player as a tree variable
        GameObject player = GameObject.FindWithTag("Player");
        SharedGameObject tempPlayer = player;
        behavoirTree.SetVariableValue("Player", tempPlayer.Value);       

		// Speed and TargetTag are sent only when their flags are set; otherwise the tree keeps its
		// own values.
		if (SetSpeed == true)
		{
			_Speed.Value = Speed;
			behavoirTree.SetVariableValue("Speed", _Speed.Value);
		}

		if (SetTargetTag == true)
		{
			_TargetTag.Value = TargetTag;
			behavoirTree.SetVariableValue("TargetTag", _TargetTag.Value);
		}

        switch (aiType)
        {
            case AIType.Invader:                
				_InvaderGetPosFromGlobalVar.Value = GetPosFromGlobalVar;
				behavoirTree.SetVariableValue ("GetPosFromGlobalVar", _InvaderGetPosFromGlobalVar.Value);

				// When GetPosFromGlobalVar is false, the attack point comes from
				// InvaderAttackPosition. Invader writes it to AttackTarget, while Boss below
				// writes it to AttackPosition.
				if (GetPosFromGlobalVar == false)
				{					
					_InvaderAttackPosition = InvaderAttackPosition;
					behavoirTree.SetVariableValue("AttackTarget", _InvaderAttackPosition.Value);
				}
                break;
            case AIType.Patrol:
                // The shared list is cleared before it is refilled, so repeated calls do not stack
                // waypoints. Its Value must already exist.
                _PatrolWayPoints.Value.Clear();

                for (int i = 0; i < PatrolWayPoints.Count; i++)
                {
                    _PatrolWayPoints.Value.Add(PatrolWayPoints[i]);
                }

                behavoirTree.SetVariableValue("Patrol", _PatrolWayPoints.Value);
                break;
            case AIType.Convoy:
                                
                if(ConvoyWayPoint != null)
                {
                 _ConvoyWayPoint.Value = ConvoyWayPoint;
                 behavoirTree.SetVariableValue("WayPoint", _ConvoyWayPoint.Value);
                }
				_ConvoyIsAlone.Value = ConvoyIsAlone;
				behavoirTree.SetVariableValue("IsAlone", _ConvoyIsAlone.Value);

				_ConvoyRouteToTarget = ConvoyRouteToTarget;
				behavoirTree.SetVariableValue("UseRouteToTarget", _ConvoyRouteToTarget.Value);
				// The route is sent only when it has two or more points. A single point or an
				// empty list leaves RouteToTarget as the tree already had it.
				if (ConvoyRoute.Count > 1)
				{
					_ConvoyRoute.Value.Clear();
					
					for (int i = 0; i < ConvoyRoute.Count; i++)
					{
						_ConvoyRoute.Value.Add(ConvoyRoute[i]);
					}
					
					behavoirTree.SetVariableValue("RouteToTarget", _ConvoyRoute.Value);
					
				}
                break;
            case AIType.ConvoyDefence:
                if (ConvoyWayPoint != null)
                {
                    _ConvoyWayPoint.Value = ConvoyWayPoint;
                    behavoirTree.SetVariableValue("WayPoint", _ConvoyWayPoint.Value);
                }

                if (ConvoyToDefend != null)
                {
                    _ConvoyToDefend.Value = ConvoyToDefend;
                    behavoirTree.SetVariableValue("Convoy", _ConvoyToDefend.Value);
                }

                player = GameObject.FindWithTag("Player");
                tempPlayer = player;
                behavoirTree.SetVariableValue("Player", tempPlayer.Value);

				// Only convoy defence units register themselves with EventManager as nav agents.
				EventManager.RegisterNavAgent(transform);

                break;

            case AIType.Boss:                
                _InvaderGetPosFromGlobalVar.Value = GetPosFromGlobalVar;
                behavoirTree.SetVariableValue("GetPosFromGlobalVar", _InvaderGetPosFromGlobalVar.Value);

                if (GetPosFromGlobalVar == false)
                {                    
                    _InvaderAttackPosition = InvaderAttackPosition;
                    behavoirTree.SetVariableValue("AttackPosition", _InvaderAttackPosition.Value);
                }
                // The field's value is passed straight to the tree, without a shared staging
                // variable.
                behavoirTree.SetVariableValue("MoveToTargetPosition", MoveToAttackPosition);
                break;

        }
    }

    // Changes the a visual representation of AI type in inspector
	private void SetName()
	{
		// Appends the enum name to the object name after removing any Tank and AI text. Example:
		// an object named Enemy with aiType Patrol becomes Enemy Patrol. The name is appended
		// rather than replaced, so every call adds another suffix.
		var currentName = transform.name;
		var newname = aiType.ToString();

		if(newname.Contains("Tank"))
		{
			newname = newname.Replace("Tank", string.Empty);
		}
		if(newname.Contains("AI"))
		{
			newname = newname.Replace("AI", string.Empty);
		}
		transform.name = currentName + " " + newname;
	}
}
