/*
 * Moves the player car along the "track01" path under a CharacterController. Progress is kept as a
 * path percentage that wraps from above 1 back into 0 to 1. Each frame a helper object is placed
 * at that percentage, shifted sideways by move, and the car moves toward it. Hitting an AI car
 * pushes that car; outside turbo it also starts a short free slide, after which percentage and
 * move are rebuilt from the car's position. Wall triggers scale the speed cap. TorboOn and
 * TorboOff raise and restore the cap and acceleration, and isTurbo keeps them paired.
 */
using UnityEngine;
using System.Collections;

public class CarMainControl : MonoBehaviour
{
	private CharacterController cc;
	/// <summary>
	/// A 1% path step, used as the look-ahead distance and as the unit in the distortion ratio.
	/// </summary>
	private float deltaValue = 0.01f; //variable amount of change
	
	private Vector3[] pathArray;
	
	//2 Variables that allow smooth transition through the path
	private float PathOnePercent;
	/// <summary>
	/// RealOnePercent / PathOnePercent gives Distortion, which evens out speed where path
	/// percentage is not spread evenly over distance.
	/// </summary>
	private float RealOnePercent;
	private float Distortion;
	
	private float RealPercentToMove; //calculate how much you have to move percentage to get result
	/// <summary>
	/// The current path position, normally kept within 0 to 1.
	/// </summary>
	private float percentage;
	/// <summary>
	/// Helper object created in Start and destroyed in OnDestroy; it marks the target point each
	/// frame.
	/// </summary>
	private GameObject pathObj;
	private float originalSpeed;

	public float maxSpeed;
	public float currentSpeed;
	public float Acceleration;
	/// <summary>
	/// Sideways offset from the path centre, applied along the helper's local x.
	/// </summary>
	public float move;
	private float oldMove;
	private Vector3 foward;
	/// <summary>
	/// True during the slide that follows a crash outside turbo.
	/// </summary>
	private bool isColliderTime;
	private float delayCount;
	/// <summary>
	/// The AI car hit most recently. It is cleared after 0.3 s so repeated triggers from the same
	/// car are ignored.
	/// </summary>
	private GameObject conseCollider;
	private GameData gd;

	[HideInNormalInspector]
	public float wallMultiple = 1;

	public Transform ptcGrindAnchor;
	public ParticleSystem ptcGrind;

	public float crashForce = 1;

	/// <summary>
	/// Smoothed sideways rate that drives the car's roll.
	/// </summary>
	public float lerpSideMove;

	private Transform myTrans;

	public GameObject turboEffectObject;
	public GameObject hornObject;
	private bool isTurbo;

	/// <summary>
	/// Length in seconds of the post-crash slide.
	/// </summary>
	private float shockTime = 0.5f;

	void Awake()
	{
		this.myTrans = this.transform;
	}

	void Start()
	{
		cc = GetComponent<CharacterController> ();
		pathObj = new GameObject();
		wallMultiple = 1f;
		originalSpeed = maxSpeed;
		ptcGrind.emissionRate = 0;
		oldMove = 0;
	}

	void OnDestroy()
	{
		Destroy(pathObj);
	}

	public void InitStat(RunnerStat stat)
	{
		this.maxSpeed = stat.speed * 0.6f;
		this.Acceleration = stat.accel * 0.1f;
	}
	
	void OnEnable()
	{
		this.lerpSideMove = 0f;

		this.turboEffectObject.SetActive(false);
		this.hornObject.SetActive(false);

		gd = DataClass.Instance.gameData;
		
		pathArray = iTweenPath.GetPath("track01");
	}

	void Update ()
	{
		// Off the wall, grind particles fade toward zero.
		if (this.wallMultiple == 1f)
		{
			ptcGrind.emissionRate = Mathf.Lerp(ptcGrind.emissionRate, 0, Time.smoothDeltaTime * 10);
		}

		// A zero deltaTime, such as when paused, stops all movement. It also avoids the division
		// in the lean calculation below.
		if (Time.deltaTime == 0)
			return;

		if(isColliderTime)
		{
			delayCount += Time.deltaTime;
			cc.Move(foward * currentSpeed * Time.deltaTime);

			if (delayCount > this.shockTime)
			{
				delayCount = 0;
				isColliderTime = false;
				// After the slide, percentage is taken from the RankManager and move becomes the
				// distance to that path point. A point on the car's left (x <= 0) gives a positive
				// move.
				percentage = GetComponent<RankManager>().GetPreciselyPercent(10000, 10, 10);
				_path = iTween.PointOnPath(pathArray, percentage);
				_dist = Vector3.Distance(transform.position, _path);
				_steer = transform.InverseTransformPoint(_path);
				
				if (_steer.x <= 0)
				{
					move = _dist;
				}
				else
				{
					move = -_dist;
				}

				if (ControlUI.Instance != null)
				{
					ControlUI.Instance.Reset(move);
				}
			}
		}
		else
		{
			// _back keeps last frame's percentage so this frame's step can be measured.
			_back = percentage;
			this.CalcPrepoint();

			iTween.PutOnPath(pathObj, pathArray, percentage);
			pathObj.transform.LookAt(iTween.PointOnPath(pathArray, CalcOverValue(percentage)));
			pathObj.transform.eulerAngles = new Vector3(0, pathObj.transform.eulerAngles.y, 0);
			transform.rotation = pathObj.transform.rotation;
			
			// The helper is shifted sideways so the car follows its own lane and not the centre
			// line.
			pathObj.transform.Translate(move, 0, 0);
			
			foward = pathObj.transform.position - transform.position;
			foward.y = 0;
			
			// _mainM is the centre-line length of this frame's step and _subM the car's real
			// displacement. When they differ, the step is rescaled by their ratio: with main 0.5
			// and sub 1.0, the step is halved.
			_foward = iTween.PointOnPath(pathArray, percentage) - iTween.PointOnPath(pathArray, _back);
			_mainM = Vector3.Magnitude(_foward);
			_subM = Vector3.Magnitude(foward);
			
			if (Mathf.Abs(_mainM - _subM) > 0.01f)
			{
				// When the step wrapped past 1, adding 1 keeps percentage - _back positive. The
				// check below wraps it back.
				if (percentage < _back)
					++percentage;
				
				// A zero displacement gives ratio 0 and no division by zero.
				_deltaDis = _subM == 0 ? 0 : _mainM / _subM;
				_deltaPer = (percentage - _back) * _deltaDis;
				
				percentage = _back + _deltaPer;
				
				if (percentage > 1)
				{
					--percentage;
				}
				
				iTween.PutOnPath(pathObj, pathArray, percentage);
				pathObj.transform.LookAt(iTween.PointOnPath(pathArray, CalcOverValue(percentage)));
				pathObj.transform.eulerAngles = new Vector3(0, pathObj.transform.eulerAngles.y, 0);
				transform.rotation = pathObj.transform.rotation;
				
				pathObj.transform.Translate(move, 0, 0);
				
				foward = pathObj.transform.position - transform.position;
				foward.y = 0;
			}
			
			// foward already covers one frame, so it is not scaled by deltaTime.
			cc.Move(foward);
		}

		// The change in move is normalised to 60 fps. A change of 0.1 in one 1/60 s frame targets
		// 0.1, which gives a roll of -5 degrees.
		this.lerpSideMove = Mathf.Lerp(this.lerpSideMove, (move - oldMove) / (Time.deltaTime * 60), Time.smoothDeltaTime * 10);
		oldMove = move;

		this.myTrans.eulerAngles = new Vector3(myTrans.eulerAngles.x, myTrans.eulerAngles.y, this.lerpSideMove * -50);


		// Cap example: maxSpeed 30 by the wall factor 0.3 gives 9.
		_max = maxSpeed * this.wallMultiple;

		if(currentSpeed <= _max)
		{
			currentSpeed += Acceleration * Time.deltaTime;

			if (currentSpeed > _max)
				currentSpeed = _max;
		} 
		else 
		{
			// Above the cap, for example after hitting a wall or leaving turbo, the car slows at
			// 1.5 times its acceleration.
			currentSpeed -= Acceleration * 1.5f * Time.deltaTime;
		}

		// SimpleMove ignores the y part of its argument and applies gravity itself, which keeps
		// the car grounded.
		cc.SimpleMove(Physics.gravity);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag.Equals("Wall"))
		{
			wallMultiple = 1;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Walls slow the car only outside turbo, but OnTriggerExit restores 1 in either case.
		if (other.tag.Equals("Wall") && !this.isTurbo)
		{
			this.ptcGrind.emissionRate = 10;
			this.wallMultiple = 0.3f;
		}

		// AI cars carry the "player" tag. Tagged objects without CarAIControl are ignored.
		if (other.tag.Equals("player"))
		{
			CarAIControl findCar = other.gameObject.GetComponent<CarAIControl>();

			if (findCar == null)
				return;

			if(conseCollider != null && conseCollider == other.gameObject)
				return;
				
			// Restarting the coroutine by name resets the 0.3 s timer for the new car.
			StopCoroutine("ConsecutionCollider");
			conseCollider = other.gameObject;
			StartCoroutine("ConsecutionCollider");
				
			MakeBumpEffect(other.gameObject);

			// The impact strength is the speed difference: 20 against 12 gives 8.
			_force = Mathf.Abs(currentSpeed - findCar.moveSpeed);
				
			_target = (transform.position - other.transform.position).normalized * _force * Time.deltaTime;

			_otherBase = other.transform.forward * findCar.moveSpeed * Time.deltaTime;
			// The AI car's new heading is its own forward minus the push. In turbo it also gets an
			// upward part of crashForce.
			_otherFoward = (_otherBase + _target * -1).normalized;
			_otherFoward.y = isTurbo ? crashForce : 0;

			findCar.CrashOn(_otherFoward);


			if (isTurbo)
			{
				gd.isCrashedScore = true;
				// With combo 2, multiplier 1 and difficulty bonus 1, the score gain is 1000 * 3 =
				// 3000.
				gd.Score += (int)(1000 * (gd.ComboCount + 1) * gd.scoreMultiplier * DCConst.GetDifficultyBonus(DataClass.Instance.userData.seasonData.difficulty));
				DCUtility.soundPopAtOrigin("crash", false);
			}
			else
			{
				// Outside turbo the player slides along its forward plus the push and enters the
				// slide phase.
				_basic = transform.forward * currentSpeed * Time.deltaTime;

				foward = (_basic + _target).normalized;
				foward.y = 0;

				isColliderTime = true;
				delayCount = 0;


				// The slower car gains the difference and the faster one keeps half of what is
				// left. Player 20 and AI 12 give AI 20 and player 6.
				if(findCar.moveSpeed < currentSpeed)
				{
					findCar.moveSpeed += _force;
					currentSpeed = (currentSpeed - _force) * 0.5f;
				} 
				else 
				{
					currentSpeed += _force;
					findCar.moveSpeed = (findCar.moveSpeed - _force) * 0.5f;

				}

			}
		}
	}

	public void MakeBumpEffect(GameObject opp)
	{
		// The effect appears 0.6 units toward the opponent and 0.75 units up.
		var ctrPos = (opp.transform.position - transform.position).normalized * 0.6f + transform.position + Vector3.up * 0.75f;
		
		DCUtility.soundPopAtOrigin("hit", false);

		PoolManagerUtility.Spawn("effect", PrefabProvider.Instance.GetPrefabObject("ptc-bump"), ctrPos, Quaternion.identity);
	}

	void CalcPrepoint()
	{
		// With path length 1000, RealOnePercent is 10. If the chord to the point 1% ahead measures
		// 8 here, Distortion is 1.25 and the step is scaled up by that much.
		PathOnePercent = Vector3.Distance(iTween.PointOnPath(pathArray, percentage), iTween.PointOnPath(pathArray, CalcOverValue(percentage)));
		RealOnePercent = iTween.PathLength(pathArray) * deltaValue;
		Distortion = RealOnePercent / PathOnePercent;

		RealPercentToMove = currentSpeed * Time.deltaTime / iTween.PathLength(pathArray);

		percentage = RealPercentToMove * Distortion + percentage;

		if (percentage > 1)
			--percentage;
	}

	float CalcOverValue(float val)
	{
		// Wraps past the end: 0.995 becomes 1.005, which becomes 0.005.
		val += deltaValue;

		if (val > 1)
			--val;

		return val;
	}

	IEnumerator ConsecutionCollider()
	{
		yield return new WaitForSeconds(0.3f);
		conseCollider = null;
	}

	public void TorboOn()
	{
		// Needs a full gauge, and does nothing if turbo is already on.
		if (DataClass.Instance.gameData.GetTurboGauge() < 1)
			return;

		if (this.isTurbo)
			return;

		DCUtility.soundPopAtOrigin("turbo", false);

		// Speed jumps to the old cap first, and then the cap rises by 20 and acceleration
		// quadruples.
		currentSpeed = maxSpeed;
		this.isTurbo = true;
		maxSpeed += 20;
		Acceleration *= 4;

		if ((bool)DataClass.Instance.gameData.superTurboEnable)
		{
			this.hornObject.SetActive(true);
		}
		else
		{
			this.turboEffectObject.SetActive(true);
		}
	}

	public void TorboOff()
	{
		if (!this.isTurbo)
			return;

		this.isTurbo = false;
		maxSpeed -= 20;

		// Speed is clamped at once, so the car does not brake slowly down from turbo speed.
		if (currentSpeed > maxSpeed)
			currentSpeed = maxSpeed;

		Acceleration /= 4;


		if ((bool)DataClass.Instance.gameData.superTurboEnable)
		{
			this.hornObject.SetActive(false);
		}
		else
		{
			this.turboEffectObject.SetActive(false);
		}
	}









	/// <summary>
	/// Scratch values for Update and OnTriggerEnter. Each is written before it is read within a
	/// call.
	/// </summary>
	Vector3 _path, _foward;
	float _dist, _back, _mainM, _subM, _deltaDis, _deltaPer;
	Vector3 _steer;

	float _max, _force;
	Vector3 _target, _otherBase, _otherFoward, _basic;
}
