using UnityEngine;

// Opponent car. It drives track01 at its lane offset (move, right positive), easing toward
// originalSpeed. A bump knocks or throws it off the path; once down it rejoins where it landed.
public class CarAIControl : MonoBehaviour
{
	public float moveSpeed;
	public float originalSpeed;
	public float acceleration;

	// A knock lasts crashTime; a lift of 1 (a turbo hit, or BumpUp's power) starts rising at
	// liftSpeed.
	public float crashTime = 0.5f;
	public float liftSpeed = 10f;

	private Vector3[] pathArray;
	private float pathLength;
	private float percentage;
	private float move;
	private float height;

	private Vector3 knockDir;
	private float upSpeed;
	private float crashCount;
	private bool isFlying;
	private float groundY;

	// Idle until CarCollectionControl.EnableCarControl enables it.
	void Awake()
	{
		enabled = false;
	}

	public void InitStat(RunnerStat stat)
	{
		this.originalSpeed = stat.speed * 0.6f;
		this.acceleration = stat.accel * 0.1f;
	}

	void OnEnable()
	{
		pathArray = iTweenPath.GetPath("track01");
		pathLength = iTween.PathLength(pathArray);
		Rejoin();
	}

	// Takes the path percent nearest the car, and its signed sideways and vertical offsets there.
	void Rejoin()
	{
		percentage = GetComponent<RankManager>().GetPreciselyPercent(10000, 10, 10);

		Vector3 center = iTween.PointOnPath(pathArray, percentage);
		Vector3 offset = transform.position - center;
		move = Vector3.Dot(offset, SideOf(center));
		height = offset.y;
	}

	// The path's right-hand side at center, level.
	Vector3 SideOf(Vector3 center)
	{
		Vector3 ahead = iTween.PointOnPath(pathArray, Ahead(percentage)) - center;
		ahead.y = 0;
		ahead = ahead.normalized;
		return new Vector3(ahead.z, 0, -ahead.x);
	}

	float Ahead(float val)
	{
		val += 0.01f;
		return val > 1 ? val - 1 : val;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (dt == 0)
			return;

		if (isFlying || crashCount > 0)
		{
			// Knocked or thrown: slides along knockDir at its speed, falling while airborne, until
			// the knock ends on the ground.
			crashCount -= dt;
			Vector3 pos = transform.position + knockDir * (moveSpeed * dt);

			if (isFlying)
			{
				upSpeed += Physics.gravity.y * dt;
				pos.y += upSpeed * dt;

				if (pos.y <= groundY && upSpeed < 0)
				{
					pos.y = groundY;
					isFlying = false;
				}
			}
			transform.position = pos;

			if (!isFlying && crashCount <= 0)
				Rejoin();
			return;
		}

		// The same correction as CarMainControl.CalcPrepoint: a real 1% of the path over the
		// measured 1% here.
		Vector3 center = iTween.PointOnPath(pathArray, percentage);
		float onePercent = Vector3.Distance(center, iTween.PointOnPath(pathArray, Ahead(percentage)));
		float distortion = onePercent > 0 ? pathLength * 0.01f / onePercent : 1f;

		percentage += moveSpeed * dt / pathLength * distortion;
		if (percentage > 1)
			--percentage;

		center = iTween.PointOnPath(pathArray, percentage);
		Vector3 side = SideOf(center);
		transform.position = center + side * move + Vector3.up * height;
		transform.LookAt(transform.position + new Vector3(-side.z, 0, side.x));

		if (moveSpeed < originalSpeed)
			moveSpeed = Mathf.Min(moveSpeed + acceleration * dt, originalSpeed);
		else
			moveSpeed = Mathf.Max(moveSpeed - acceleration * dt, originalSpeed);
	}

	// Knocked along direction for crashTime; a direction with y > 0 (a turbo hit) lifts it too.
	public void CrashOn(Vector3 direction)
	{
		knockDir = new Vector3(direction.x, 0, direction.z).normalized;
		crashCount = crashTime;

		if (direction.y > 0)
			Lift(direction.y);
	}

	// An explosion: stops it and throws it straight up.
	public void BumpUp(float power)
	{
		knockDir = Vector3.zero;
		moveSpeed = 0;
		Lift(power);
	}

	void Lift(float power)
	{
		if (!isFlying)
			groundY = transform.position.y;
		isFlying = true;
		upSpeed = power * liftSpeed;
	}
}
