/*
 * Builds a box-shaped tent out of sprite quads sized in cells, animates it, and finally bursts it
 * open. Assigning Size rebuilds the whole hierarchy: side, top and ribbon sprites, plus an inner
 * box, sit under a holder that is wrapped in a billboarded "BBoard" object. OnEnable hooks the
 * ITent entity on the EntityView. A true confirm plays a drop-and-squash animation, and the final
 * click runs the opening sequence. Opening waits for the idle motion to pause, flings every part
 * away as an ObjectParticle and calls Build on the owner. It destroys this object once the dust
 * stops.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Candlelight;

public class TentGenerator : MonoBehaviour {

	/// <summary>
	/// Contract for the entity behind this tent: OnConfirm(true) triggers the drop animation,
	/// OnFinalClick starts opening, and Build is called partway through opening.
	/// </summary>
	public interface ITent {
		event System.Action<bool> OnConfirm;
		event System.Action OnFinalClick;
		void Build();
	}

	[Tooltip("Размер тента в клетках")]
	[SerializeField, PropertyBackingField("Size")]
	Vector3 size;
	public Vector3 Size {
		get { return size; }
		set {
			// For example, (2.3, 1.5, 0) becomes (3, 1.5, 1): x and z are rounded up to at least
			// one cell, and y is kept as given. Every assignment regenerates, even when the value
			// is unchanged.
			value = new Vector3(Mathf.Max(Mathf.Ceil(value.x), 1), value.y, Mathf.Max(1, Mathf.Ceil(value.z)));
			size = value;
			Regenerate();
		}
	}

	[Header("Tent")]
	public Sprite TentUp;
	public Sprite TentSide;
	public Sprite TentShadow;
	public GameObject ShadowBox;

	[Header("Ribbon")]
	public Sprite RibbonUp;
	public Sprite RibbonSide;
	public Sprite RibbonMain;

	[Header("Misc")]
	public SpriteRenderer Shine;
	public SpriteRenderer ShinePart;
	public SpriteRenderer BoomEffect;
	public ParticleSystem DustEffect;
	public Transform timerBubble;

	/// <summary>
	/// During Regenerate, Trans is the holder of all parts. Afterwards it points at the BBoard
	/// wrapper and Trans3D points at the holder, so the animations move and scale Trans3D inside
	/// the billboard.
	/// </summary>
	Transform Trans;
	Transform Trans3D;
	Transform Insides;
	/// <summary>
	/// Every quad made by MakePart lands here, ribbons included, and opening detaches each one as a
	/// particle.
	/// </summary>
	List<Transform> Parts;
	SpriteRenderer[] RibbonParts;

	public bool RibbonVisible {
		set {
			// This guard skips the work before the first Regenerate. Coroutines are started by
			// name so that StopCoroutine with the same string can halt them.
			if (RibbonParts == null) return;
			foreach (var item in RibbonParts) {
				item.gameObject.SetActive(value);
			}
			timerBubble.gameObject.SetActive(!value);
			if (value) {
				StartCoroutine("animateRibbon");
				StartCoroutine("animateIdle");
			} else {
				// While the ribbon is hidden, the timer bubble floats one unit above the current
				// tent height.
				timerBubble.localPosition = new Vector3(0, Size.y + 1f);
				StopCoroutine("animateRibbon");
				StopCoroutine("animateIdle");
			}
		}
	}

	/// <summary>
	/// Ribbon quads are pulled this far toward the main camera so they draw in front of the tent
	/// faces.
	/// </summary>
	const float RibbonFWD = 1f;

	ITent owner;

	void OnEnable() {
		var _view = GetComponent<EntityView>();
		if (_view == null) return;
		owner = _view.Entity as ITent;
		// Entities that do not implement ITent are not hooked, and OnDisable then does nothing.
		if (owner == null) return;
		owner.OnConfirm += OnConfirm;
		owner.OnFinalClick += AnimateOpen;
	}

	void OnDisable() {
		if (owner == null) return;
		owner.OnConfirm -= OnConfirm;
		owner.OnFinalClick -= AnimateOpen;
	}

	#region animation

	void OnConfirm(bool _b) {
		if (_b) StartCoroutine(animatePut());
	}

	System.Collections.IEnumerator animatePut() {
		var init = Trans3D.localPosition;
		var time = 0f;
		while (time < 1) {
			// The offset is about 0.49 at time 0 and near 0 at time 1, so the tent drops onto its
			// spot in roughly a third of a second.
			Trans3D.localPosition = init + Vector3.up * (0.8f - Mathf.Pow((-0.38f + time) * 1.497f, 3)) * 0.5f;
			time += Time.deltaTime * 3;
			yield return null;
		}
		DustEffect.Play();
		GameCamera.SetCameraShake(1000, true, 0.3f);
		// Snaps to the exact rest position, since the loop ends on the first frame where time
		// passes 1.
		Trans3D.localPosition = init;
		Trans3D.localScale = Vector3.one;
		TweenScaleMulti.Begin(Trans3D.gameObject, 0.5f, Vector3.one, new Vector3(1.3f, 0.6f, 1.3f), new Vector3(0.9f, 1.2f, 0.9f), Vector3.one);
	}

	bool isOpening;

	System.Collections.IEnumerator animateRibbon() {
		// Alpha ramps from 0 to 1 over about a second. The final loop sets full white because the
		// last frame stays below 1.
		var _time = 0f;
		while (_time < 1) {
			var clr = Color.white;
			clr.a = _time;
			foreach (var item in RibbonParts) {
				item.color = clr;
			}
			_time += Time.deltaTime;
			yield return null;
		}
		foreach (var item in RibbonParts) {
			item.color = Color.white;
		}
	}

	System.Collections.IEnumerator animateIdle() {
		// posMid is captured once, so random drift stays within ±0.1 of the starting position
		// instead of accumulating.
		var posMid = Trans3D.localPosition;
		while (true) {
			// The flag is false while a motion plays and true only during the 2–4 second pause,
			// which is when animateOpen may take over.
			waitAnimationFinished = false;
			switch (Random.Range(1, 3)) {
				case 0:
					var posCurrent = Trans3D.localPosition;
					var time = 0f;
					TweenScaleMulti.Begin(Trans3D.gameObject, 1, Vector3.one, Vector3.one, new Vector3(1.03f, 0.99f, 1.03f), Vector3.one);
					var posTarget = posMid + Vector3.one.RandomXZ(-0.1f, 0.1f);
					while (time <= 1) {
						Trans3D.localPosition = Vector3.Lerp(posCurrent, posTarget, time);
						time += Time.deltaTime;
						yield return null;
					}
					break;
				case 1:
					TweenScaleMulti.Begin(Trans3D.gameObject, 1, Vector3.one, Vector3.one, new Vector3(0.98f, 1.1f, 0.98f), new Vector3(0.97f, 1.12f, 0.97f), new Vector3(1.02f, 0.93f, 1.02f), Vector3.one);
					break;
				case 2:
					// Jump: a quick squash, then a sine arc peaking 0.8 above the take-off point
					// over about two thirds of a second, with a stretch tween running. A landing
					// squash follows, and each tween is awaited.
					var twn = TweenScaleMulti.Begin(Trans3D.gameObject, 0.15f, Vector3.one, Vector3.one, new Vector3(1.05f, 0.95f, 1.05f));
					while (twn.enabled) yield return null;
					TweenScaleMulti.Begin(Trans3D.gameObject, 0.3f, Vector3.one, new Vector3(1.05f, 0.95f, 1.05f), new Vector3(0.9f, 1.15f, 0.9f), new Vector3(0.95f, 1.1f, 0.95f));
					time = 0;
					var pos = Trans3D.localPosition;
					while (time <= 1) {
						Trans3D.localPosition = pos + Vector3.up * Mathf.Sin(time * Mathf.PI) * 0.8f;
						time += Time.deltaTime * 1.5f;
						yield return null;
					}
					Trans3D.localPosition = pos;
					twn = TweenScaleMulti.Begin(Trans3D.gameObject, 0.6f, Vector3.one, new Vector3(1.05f, 0.95f, 1.05f), new Vector3(1.09f, 0.88f, 1.09f), new Vector3(0.98f, 1.05f, 0.98f), Vector3.one);
					while (twn.enabled) yield return null;
					break;
			}
			waitAnimationFinished = true;
			yield return new WaitForSeconds(Random.Range(2f, 4f));
		}
	}

	void AnimateOpen() {
		// Repeated final clicks start only one opening, and the flag is never cleared because the
		// object is destroyed at the end.
		if (isOpening) return;
		isOpening = true;
		
		StartCoroutine(animateOpen());
	}

	bool waitAnimationFinished = true;

	System.Collections.IEnumerator animateOpen() {
		while (!waitAnimationFinished) yield return null;
		StopCoroutine("animateIdle");
		var shineTrans = Shine.transform;
		var inMat = Insides.GetComponent<MeshRenderer>().material;
		//	init
		var subshines = new SpriteRenderer[3];
		const float range = 100;
		const float random = 30;
		var angles = new List<float>(subshines.Length);
		for (var i = subshines.Length - 1; i >= 0; i--) {
			// The angles spread over a 100-degree fan, each jittered by ±30. With three shines,
			// the base angles are 50, 0 and -50.
			angles.Add(-50 + i * (range / (subshines.Length - 1)) + Random.Range(-random, random));
		}
		for (var i = subshines.Length - 1; i >= 0; i--) {
			var _ss = GameObject.Instantiate(ShinePart.gameObject).GetComponent<SpriteRenderer>();
			_ss.transform.SetParent(transform, false);
			_ss.transform.localPosition = Vector3.zero;
			Billboard.ApplyBillboardRotation(_ss.transform, GameCamera.instance.camera, false, false, true);
			// Picking and removing a random entry gives each shine a distinct angle from the fan.
			var l = Random.Range(0, angles.Count);
			_ss.transform.Rotate(0, 0, angles[l]);
			angles.RemoveAt(l);
			_ss.color = Color.black;
			_ss.gameObject.SetActive(true);
			subshines[i] = _ss;
		}

		var clrSource = inMat.color;
		var time = 0f;
		while (time <= 1) {
			Trans3D.localScale = Vector3.one + new Vector3(0.2f, 0.4f, 0.2f) * Mathf.Pow(time, 0.2f);
			inMat.color = Color.Lerp(clrSource, Color.white, time);

			for (var i = subshines.Length - 1; i >= 0; i--) {
				// Shine i starts brightening when time reaches i/(n+1). With three shines, shine 2
				// rises from 0.5 to full at 0.75. Past 1, mod grows at a tenth of the rate, so
				// shine 0 ends at 1.3. The height shrinks from 15 at mod 0 to 3 at mod 1.
				var mod = time * (subshines.Length + 1) - i;
				mod = Mathf.Min(1, mod) + (Mathf.Max(mod, 1) - 1) * 0.1f;
				subshines[i].color = Color.Lerp(Color.black, Color.white, mod);
				subshines[i].transform.localScale = new Vector3(2 * mod, 3 / (Mathf.Min(1, mod) * 0.8f + 0.2f), 1);
			}
			time += Time.deltaTime;
			yield return null;
		}
		for (var i = subshines.Length - 1; i >= 0; i--) {
			Destroy(subshines[i].gameObject);
		}

		// Trans is the wrapper here. This clears its 0.35 depth squash so the parts detach at
		// unflattened world positions.
		Trans.localScale = Vector3.one;
		foreach (var _part in Parts) {
			_part.SetParent(null, true);
			var _ps = _part.gameObject.AddComponent<ObjectParticle>();
			_ps.Life = Random.Range(1.3f, 2);
			_ps.AngleSpeed = Vector3.one.RandomXYZ(-270f, 270f);
			// Velocity points outward from the tent's base at four times each part's offset, plus
			// an upward kick of 9.
			_ps.Speed = 4 * (_part.position - Trans.position) + Vector3.up * 9;
			_ps.Gravity = Vector3.down * 10;
		}

		GameCamera.SetCameraShake(3000, true, 0.1f);
		transform.SetParent(null, true);

		// Build runs after the parts are scattered and before the inner box is destroyed.
		owner.Build();

		Destroy(Insides.gameObject);
		var boomTrans = BoomEffect.transform;
		BoomEffect.gameObject.SetActive(true);
		Shine.gameObject.SetActive(true);
		DustEffect.Play();
		time = 1;
		// Time runs from 1 to π, about 2.14 seconds. The boom grows to scale 10 at t=2 and fades
		// out between t=1.5 and t=2. The shine peaks at scale 4 near π/2 and shrinks to 0, turning
		// 30 degrees per second.
		while (time <= Mathf.PI) {
			boomTrans.localScale = Vector3.one * Mathf.Log(Mathf.Sqrt(time - 1) + 1, 2) * 10;
			BoomEffect.color = new Color(1, 1, 1, 2 - (time - 1) * 2);
			shineTrans.localScale = Vector3.one * Mathf.Sin(time) * 4;
			shineTrans.Rotate(new Vector3(0, 0, Time.deltaTime * random), Space.Self);

			time += Time.deltaTime;
			yield return null;
		}
		while (DustEffect.isPlaying) yield return null;
		Destroy(gameObject);
	}

	#endregion

	#region making

	void Regenerate() {
		// Shine is detached first so destroying the old hierarchy does not take it along, and it
		// is reparented at the end.
		Shine.transform.SetParent(null, false);
		// After the first build, Trans is the BBoard wrapper, so this removes the old holder and
		// all its parts as well.
		if (Trans != null) DestroyImmediate(Trans.gameObject);
		Trans = new GameObject("holder").transform;

		Parts = new List<Transform>();
		Insides = MakeInsides();

		// Only two walls are built, one quad per cell: a row along x at z = Size.z and a row along
		// z at x = Size.x. Each quad gets a random facing.
		for (var i = 0; i < Size.x; i++) MakeSideRight(i, Size.z, TentSide);
		for (var i = 0; i < Size.z; i++) MakeSideLeft(Size.x, i, TentSide);
		MakeTop(TentUp);

		// Five ribbon sprites: two side bands, two top bands and a billboarded bow, each pushed
		// toward the camera.
		RibbonParts = new SpriteRenderer[5];
		var _part = MakePart(RibbonSide, Size.x * 0.5f, Size.z + 0.05f);
		_part.Rotate(0, 180, 0);
		_part.localScale = new Vector3(1, size.y + 0.1f, 1);
		_part.Translate(-UnityEngine.Camera.main.transform.forward * RibbonFWD, Space.World);
		RibbonParts[0] = _part.GetComponent<SpriteRenderer>();

		_part = MakePart(RibbonSide, Size.x + 0.05f, Size.z * 0.5f);
		_part.Rotate(0, 90, 0);
		_part.localScale = new Vector3(1, size.y + 0.1f, 1);
		_part.Translate(-UnityEngine.Camera.main.transform.forward * RibbonFWD, Space.World);
		RibbonParts[1] = _part.GetComponent<SpriteRenderer>();

		_part = MakePart(RibbonUp, Size.x * 0.5f, Size.z);
		_part.Translate(0, size.y + 0.1f, 0);
		_part.Rotate(90, 180, 0);
		_part.localScale = new Vector3(1, size.z * 0.5f, 1);
		_part.Translate(-UnityEngine.Camera.main.transform.forward * RibbonFWD, Space.World);
		RibbonParts[2] = _part.GetComponent<SpriteRenderer>();

		_part = MakePart(RibbonUp, Size.x, Size.z * 0.5f);
		_part.Translate(0, size.y + 0.1f, 0);
		_part.Rotate(-90, 90, 0);
		_part.localScale = new Vector3(1, size.x * 0.5f, 1);
		_part.Translate(-UnityEngine.Camera.main.transform.forward * RibbonFWD, Space.World);
		RibbonParts[3] = _part.GetComponent<SpriteRenderer>();

		const float height = 0.15f;
		_part = MakePart(RibbonMain, Size.x * 0.5f, Size.z * 0.5f);
		_part.Translate(0f, size.y + height, 0f);
		_part.Translate(-UnityEngine.Camera.main.transform.forward * RibbonFWD, Space.World);
		_part.gameObject.AddComponent<Billboard>();
		RibbonParts[4] = _part.GetComponent<SpriteRenderer>();
		
		Shine.transform.SetParent(Trans, false);

		// Offsetting by half the footprint centers the tent on this object's position.
		Trans.localPosition = transform.position + new Vector3(-size.x * 0.5f, 0, -size.z * 0.5f);
		var newToplvl = new GameObject("BBoard");
		newToplvl.AddComponent<Billboard>();
		newToplvl.transform.SetParent(transform, false);
		newToplvl.transform.localPosition = Vector3.zero;
		Trans.SetParent(newToplvl.transform, true);
		// The wrapper billboards and squashes depth to 0.35, and it becomes Trans while the holder
		// becomes Trans3D.
		newToplvl.transform.localScale = new Vector3(1f ,1f ,0.35f);
		Trans3D = Trans;
		Trans = newToplvl.transform;

		// The ribbon starts hidden, which also places the timer bubble above the new height.
		RibbonVisible = false;
	}

	Transform MakePart(Sprite _sprite, float _x, float _y) {
		var go = new GameObject("part");
		var _trans = go.transform;
		var _ren = go.AddComponent<SpriteRenderer>();
		_ren.sprite = _sprite;
		_ren.material = Materials.Get(MaterialType.Sprite);
		// Parenting without keeping world position makes _x and _y cell coordinates local to the
		// holder.
		_trans.SetParent(Trans, false);
		_trans.localPosition = new Vector3(_x, 0, _y);

		Parts.Add(_trans);

		return _trans;
	}

	Transform MakeSideLeft(float _x, float _y, Sprite _image) {
		var trans = MakePart(_image, _x, _y);
		trans.Translate(0f, 0f, 0.5f);
		trans.Rotate(0, Choose(90f, 270f), 0);
		trans.localScale = new Vector3(1, Size.y, 1);
		return trans;
	}

	Transform MakeSideRight(float _x, float _y, Sprite _image) {
		var trans = MakePart(_image, _x, _y);
		trans.Translate(0.5f, 0f, 0f);
		trans.Rotate(0, Choose(0f, 180f), 0);
		trans.localScale = new Vector3(1, Size.y, 1);
		return trans;
	}

	Transform MakeTop(float _x, float _y, Sprite _image) {
		var trans = MakePart(_image, _x, _y);
		trans.Translate(0.5f, Size.y + 0.051f, 0.5f);
		trans.Rotate(90f, Choose(0f, 90f, 180f, 270f), 0);
		return trans;
	}

	Transform MakeTop(Sprite _image) {
		var trans = MakePart(_image, Size.x * 0.5f, Size.z * 0.5f);
		trans.Translate(0f, Size.y + 0.051f, 0f);
		trans.Rotate(90f, Choose(0f, 180f), 0);
		trans.localScale = new Vector3(Size.x, Size.z, 1);
		return trans;
	}

	void MakeBottom() {
		var trans = MakePart(TentShadow, 0f, 0f);
		trans.Translate(0f, 0.05f, 0f);
		trans.Rotate(90f, 0, 0);
		trans.localScale = Size;
	}

	Transform MakeInsides() {
		var go = Instantiate(ShadowBox);
		var trans = go.transform;
		trans.SetParent(Trans, false);
		// The inner box is centered in the footprint and shrunk slightly so it stays inside the
		// faces.
		trans.localPosition = size * 0.5f;
		trans.localScale = size - new Vector3(0.1f, 0.25f, 0.1f);
		return trans;
	}

	T Choose<T>(params T[] _values) {
		var ind = Random.Range(0, _values.Length);
		return _values[ind];
	}

	#endregion
}
