/*
 * Drives a 2D platformer character. Each frame it reads the arrow keys and the flags set by the
 * on-screen button methods, applies gravity and damped horizontal velocity, and moves through
 * CharacterController2D. Trigger events from the controller branch on collider tags to stomp
 * enemies, take hits, collect items, enter pipes and finish the stage. The power level in
 * playerStatus sets jump height and firing, and every change is saved through GameSharePref. Pipe
 * travel runs as DOTween moves that set gravity to zero until the move completes.
 */
using UnityEngine;
using System;
using System.Collections;
using Prime31;
using Rooster;
using DG.Tweening;
using DG;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Shown on every grounded jump and hidden when a hit costs a power level.
	/// </summary>
	public GameObject head;
	public Transform gunTip;
	/// <summary>
	/// Its active state also acts as the invulnerability flag that GameOver(false) checks, so it
	/// guards both star power and the grace period after a hit.
	/// </summary>
	public GameObject protect;
	/// <summary>
	/// Mask for the downward linecast in Update; a hit makes the player a child of that transform.
	/// </summary>
	public LayerMask layermaskLock;
    /// <summary>
    /// Mask for the short horizontal linecast under the feet that detects stomps.
    /// </summary>
    public LayerMask layerHeadEnemy;

	#region Variable
	//moving
	public float gravity = -25f;
	public float runSpeed = 8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	/// <summary>
	/// Takeoff speed is sqrt(2 * height * -gravity); for example, 3 with gravity -25 gives
	/// sqrt(150), about 12.2.
	/// </summary>
	public float jumpHeight = 3f;
	/// <summary>
	/// JumpLow uses this value and JumpHigh uses jumpHeightMax, but status 2 or 3 always overrides
	/// both with jumpHeightStatusbig.
	/// </summary>
	public float jumpHeightMin = 1.5f;
    public float jumpHeightMax = 2.5f;
    public float jumpHeightStatusbig = 3f;

	[HideInInspector]
	private float normalizedHorizontalSpeed = 0;

	[HideInInspector]
	public CharacterController2D _controller;
	[HideInInspector]
	public BoxCollider2D boxCollider2D;
	[HideInInspector]
	public Rigidbody2D rigid2D;
	[HideInInspector]
	public Renderer render;
	private Animator _animator;
	private tk2dSpriteAnimator anim;
	private RaycastHit2D _lastControllerColliderHit;
	/// <summary>
	/// Carried between frames and re-read from the controller after each move, so collisions feed
	/// back into it.
	/// </summary>
	private Vector3 _velocity;
	private bool isProtected = false;
	//button
	private bool _right, _left, _up, _down;
	//bullet
	public float fireRate = 0.5f;
	private tk2dTileMap tl;
	private Transform playerTrans;
	private bool isFire = false;
	/// <summary>
	/// Time.time after which the next shot may fire.
	/// </summary>
	private float nextFire;
	private bool canFire = false;
	private bool isLoseStatus = false;
	/// <summary>
	/// Lets either GameOver path run only once.
	/// </summary>
	private bool isDie = false;
	//status 1=small 2=big 3=bullet
	private Finish finishHole;
	/// <summary>
	/// Non-null while inside a DeepHole trigger; enemy contact does no damage while it is set.
	/// </summary>
	private DeepHole deepHole;
	private int playerStatus;

	#endregion

	#region System Function

	/// <summary>
	/// Caches components, subscribes to the controller's events and restores the saved power level;
	/// status 3 also restores firing.
	/// </summary>
	void Awake()
	{
		_animator = GetComponent<Animator>();
		anim = GetComponent<tk2dSpriteAnimator>();
		_controller = GetComponent<CharacterController2D>();
		boxCollider2D = GetComponent<BoxCollider2D>();
		rigid2D = GetComponent<Rigidbody2D>();
		render = GetComponent<Renderer>();

		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;

		playerStatus = GameSharePref.GetPlayerStatus();
		playerTrans = transform;

		if (playerStatus == 2)
		{
			jumpHeight = jumpHeightStatusbig;
		}
		else if (playerStatus == 3)
		{
			canFire = true;
			jumpHeight = jumpHeightStatusbig;
		}
	}

	void onControllerCollider(RaycastHit2D col)
	{
		if (col.collider.CompareTag("LockPlatform"))
		{
			// Touching a LockPlatform-tagged collider starts its PlatformDrop action.
			col.collider.GetComponent<PlatformDrop>().Action();
		}
	}

	void onTriggerEnterEvent(Collider2D col)
	{
		if (col.CompareTag("EnemyHead"))
		{
			// The head collider is a child, so EnemyMove is taken from its parent.
			EnemyMove enemyMove = col.transform.parent.GetComponent<EnemyMove>();
			// Under star power, ByPath enemies die through EnemyTreeDeath and all other enemies
			// through EnemyDrop.
			if (isProtected)
            {
				if (enemyMove.enemyType == EnemyType.ByPath)
				{
					enemyMove.EnemyTreeDeath();
				}
                else
				{
					enemyMove.EnemyDrop();
				}
            }
            else
            {
				if (!enemyMove.isDie)
				{
					// Stomp bounce: sqrt(1.6 * 25) = sqrt(40), about 6.3, the same as a jump of
					// height 0.8.
					_velocity.y = Mathf.Sqrt(1.6f * -gravity);
					anim.Play("status_" + playerStatus + "_Jump");

					enemyMove.EnemyDeath();
				}
            }
        }
        else if(col.CompareTag("Enemy"))
		{
			var enemyMove = col.GetComponent<EnemyMove>();
			if (isProtected)
            {
				if (enemyMove.enemyType == EnemyType.ByPath)
				{
					enemyMove.EnemyTreeDeath();
				}
				else
				{
					enemyMove.EnemyDrop();
				}
            }
			else if (playerStatus > 1 && !enemyMove.isDie && deepHole == null)
			{
				isLoseStatus = true;
				protect.SetActive(true);
				DeActiveHead();
				LoseStatus();
				DOTween.Sequence()
					.AppendInterval(2)
					.AppendCallback(() =>
					{
						isLoseStatus = false;
						protect.SetActive(false);
					});
			}
			else if(!enemyMove.isDie && deepHole == null)
			{
				GameOver();
			}
		}
		else if(col.CompareTag("Traps"))
		{
			// Unlike enemy contact, traps do not check deepHole.
			if (playerStatus > 1)
			{
				isLoseStatus = true;
				protect.SetActive(true);
				DeActiveHead();
				LoseStatus();
				DOTween.Sequence()
					.AppendInterval(2)
					.AppendCallback(() =>
					{
						isLoseStatus = false;
						protect.SetActive(false);
					});
			}
			else
			{
				GameOver();
			}
		}
		else if(col.CompareTag("Life"))
		{
            // The pickup counts only when the item's IsEat returns true.
            if (col.GetComponent<ItemLife>().IsEat())
            {
                SoundManager.Instance.PlaySound("1up");
                PoolUtils.Despawn(col.transform);
                GameSharePref.SaveLife(1);
            }
		}
		else if (col.CompareTag("Bullet"))
		{
			if (col.GetComponent<ItemBullet>().IsEat())
			{
				SoundManager.Instance.PlaySound("powerup");
				// Moves status 1 to 2 or 2 to 3; at 3 the level only gets saved again.
				SetPlayerStatus();
				PoolUtils.Despawn(col.transform);
			}
		}
		else if (col.CompareTag("Star"))
		{
			if (col.GetComponent<ItemStar>().IsEat())
			{
				SoundManager.Instance.PlaySound("powerup");
				protect.SetActive(true);
				DOTween.Sequence()
					.AppendInterval(.25f)
					.AppendCallback(() =>
					{
						SoundManager.Instance.PlayMusic("starman");
					});
				isProtected = true;
				PoolUtils.Despawn(col.transform);
				// Restarting the coroutine means a second star resets the 12-second timer rather
				// than stacking.
				StopCoroutine("PlayerProtected");
				StartCoroutine("PlayerProtected");
			}
		}
		else if (col.CompareTag("DeepHole"))
		{
			deepHole = col.GetComponent<DeepHole>();
		}
        else if (col.CompareTag("AreaStop"))
        {
            col.GetComponent<AreaStop>().enemyMove.StopEnmPath();
        }
		else if (col.CompareTag("AreaDie"))
		{
			// The direct path kills even while protect is active.
			GameOver(true);
		}
		else if (col.CompareTag("Finish"))
        {            
            SoundManager.Instance.StopAllMusic();
            SoundManager.Instance.PlaySound("stage_clear");
            var finish= col.GetComponent<Finish>();
            SingletonGame<GameManager>.Instance.WinGame();
            GameSharePref.SaveStage(finish.stage);
			finish.FinishStage();
            anim.Play("status_" + playerStatus + "_Idle");
			// The player object is destroyed here, after the win is reported and the stage saved.
			Destroy(gameObject);
			
		}
        else if (col.CompareTag("Respawn"))
        {
            finishHole = col.GetComponent<Finish>();
        }
		else if (col.CompareTag("Jump"))
        {
			var jumpPop = col.GetComponent<JumpPop>();
			jumpPop.Action();
            // Launch speed comes from the pad's own height with the same formula as a normal jump.
            _velocity.y = Mathf.Sqrt(2 * jumpPop.jumpHeight * -gravity);
			anim.Play("status_" + playerStatus + "_Jump");
		}
	}
	/// <summary>
	/// Death is skipped while protect is active.
	/// </summary>
	public void GameOver()
	{
		GameOver(false);
	}
	/// <summary>
	/// Both branches switch the Rigidbody2D to dynamic with gravity scale 1 so the body falls,
	/// report to GameManager, and destroy the object after 1.5 seconds; direct only skips the
	/// protect check.
	/// </summary>
	public void GameOver(bool direct)
	{
		if (direct)
		{
			if (!isDie)
			{
				isDie = true;
				SoundManager.Instance.StopAllMusic();
				SoundManager.Instance.PlaySound("mariodie");
				SingletonGame<GameManager>.Instance.GameOver();
				rigid2D.isKinematic = false;
				rigid2D.gravityScale = 1;
				Destroy(gameObject, 1.5f);
				_velocity = Vector3.zero;
			}
		}
		else
		{
			if (!protect.activeSelf && !isDie)
			{
				isDie = true;
				SoundManager.Instance.StopAllMusic();
				SoundManager.Instance.PlaySound("mariodie");
				SingletonGame<GameManager>.Instance.GameOver();
				rigid2D.isKinematic = false;
				rigid2D.gravityScale = 1;
				Destroy(gameObject, 1.5f);
				_velocity = Vector3.zero;
			}
		}
	}

	void onTriggerExitEvent(Collider2D col)
	{
		if (col.CompareTag("DeepHole"))
		{
			// deepHole is kept while a pipe move runs, because the move's completion callback
			// still reads deepHole.outObj.
			if (!_down)
			{
				if (deepHole != null)
				{
					deepHole = null;
				}
			}
		}
		else if (col.CompareTag("AreaStop"))
		{
			col.GetComponent<AreaStop>().enemyMove.PlayEnmPath();
		}
		else if (col.CompareTag("Respawn"))
		{
			if(finishHole!=null)
			finishHole = null;
		}
	}

	/// <summary>
	/// After 12 seconds, star power ends and the theme plays again; both branches pick the same
	/// track.
	/// </summary>
	IEnumerator PlayerProtected()
	{
		yield return new WaitForSeconds(12f);
		isProtected = false;
		protect.SetActive(false);
		if (SingletonGame<SmoothFollow>.Instance.GetCameraPoint().bgType == BgType.Dark)
		{
            SoundManager.Instance.PlayMusic("theme");
		}
		else
		{
            SoundManager.Instance.PlayMusic("theme");
		}
	}

	// the Update loop contains a very simple example of moving the character around and controlling the animation
	void Update()
	{
		// Clearing vertical velocity on the ground keeps gravity from building up while standing.
		if (_controller.isGrounded)
			_velocity.y = 0;

		// Right wins when both directions are held. Facing is kept as the sign of localScale.x,
		// and that sign later sets the bullet's direction.
		if (_right || Input.GetKey(KeyCode.RightArrow))
		{
			normalizedHorizontalSpeed = 1;
			if (playerTrans.localScale.x < 0f)
				playerTrans.localScale = new Vector3(-playerTrans.localScale.x, playerTrans.localScale.y, playerTrans.localScale.z);

			if (_controller.isGrounded)
				anim.Play("status_" + playerStatus + "_Run");
		}
		else if (_left || Input.GetKey(KeyCode.LeftArrow))
		{
			normalizedHorizontalSpeed = -1;
			if (playerTrans.localScale.x > 0f)
				playerTrans.localScale = new Vector3(-playerTrans.localScale.x, playerTrans.localScale.y, playerTrans.localScale.z);


			if (_controller.isGrounded)
				anim.Play("status_" + playerStatus + "_Run");
		}
		else
		{
			normalizedHorizontalSpeed = 0;
			if (_controller.isGrounded)
				anim.Play("status_" + playerStatus + "_Idle");
		}

		if (_controller.isGrounded)
		{
            // The keyboard needs a fresh key press, while the button needs the _up flag.
            if (_up || Input.GetKeyDown(KeyCode.UpArrow))
            {
                SoundManager.Instance.PlaySound("jump");
                ActiveHead();
                _velocity.y = Mathf.Sqrt(2 * jumpHeight * -gravity);
                anim.Play("status_" + playerStatus + "_Jump");
            }
		}
			

		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; //how fast do we change direction?
		// Lerp clamps its factor at 1. At 60 fps on the ground, 20/60 is about 0.33, so speed goes
		// from 0 toward 8 by about 2.7 in the first frame.
		_velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

		_velocity.y += gravity * Time.deltaTime;

		// Holding down on the ground triples the downward velocity and skips one-way platforms for
		// this frame, so the player drops through them.
		if (_controller.isGrounded && _down)
		{
			_velocity.y *= 3f;
			_controller.ignoreOneWayPlatformsThisFrame = true;
		}

		_controller.move(_velocity * Time.deltaTime);

		// grab our current _velocity to use as a base for all calculations
		_velocity = _controller.velocity;
		// Cleared every frame, so a jump press made in mid-air is lost rather than buffered.
		_up = false;
		// Firing needs the button held, canFire set by status 3, the fireRate delay passed, and
		// no win yet.
		if (isFire && canFire && Time.time > nextFire && !SingletonGame<GameManager>.Instance.IsWin)
		{
            SoundManager.Instance.PlaySound("fire");
			nextFire = Time.time + fireRate;
			var bullet = PoolUtils.Spawn<Bullets>("PlayerBullet", gunTip.position, Quaternion.identity);
			bullet.Move(playerTrans.localScale.x);
			anim.Play("status_" + playerStatus + "_Fire");
		}

        //check lock platform
        RaycastHit2D hitLockMask = Physics2D.Linecast(playerTrans.position, new Vector2(playerTrans.position.x, playerTrans.position.y - boxCollider2D.size.y - 0.2f), layermaskLock);
        //check enemy head
        RaycastHit2D hitEnemyHeadMask = Physics2D.Linecast(new Vector2(playerTrans.position.x - 0.25f, playerTrans.position.y - 0.45f), new Vector2(playerTrans.position.x + 0.25f, playerTrans.position.y - 0.45f), layerHeadEnemy);
        Debug.DrawLine(new Vector2(playerTrans.position.x - 0.2f, playerTrans.position.y - 0.45f), new Vector2(playerTrans.position.x + 0.2f, playerTrans.position.y - 0.45f), Color.red);
        // Stomps are also detected here by raycast; the isDie check keeps an enemy from being
        // killed twice.
        if (hitEnemyHeadMask && hitEnemyHeadMask.collider != null)
        {
            EnemyMove enemyMove = hitEnemyHeadMask.transform.parent.GetComponent<EnemyMove>();
			if (!enemyMove.isDie)
			{
                if (!isProtected)
                {
                    _velocity.y = Mathf.Sqrt(1.6f * -gravity);
                    anim.Play("status_" + playerStatus + "_Jump");
                    enemyMove.EnemyDeath();
                }
			}
		}
		// Making the player a child of the lock platform lets it ride that platform; the link is
		// removed once the player leaves it.
		if (hitLockMask && hitLockMask.collider != null)
		{
			SetParent(hitLockMask.transform);
		}
		else
		{
			if (playerTrans.parent != null)
				SetParent(null);
		}
	}
	#endregion

	#region function

	public void SetParent(Transform parent)
	{
		playerTrans.parent = parent;
	}

    #endregion

    #region button
    /// <summary>
    /// Every button handler does nothing after a win. Pressing one direction clears the other, and
    /// releasing clears only its own side.
    /// </summary>
    public void MoveLeft()
	{
		if(SingletonGame<GameManager>.Instance.IsWin)
		{
			return;
		}
		_right = false;
		_left = true;
	}
	public void MoveLeftUp()
	{
		if (SingletonGame<GameManager>.Instance.IsWin)
		{
			return;
		}
		_left = false;
	}
	public void MoveRight()
	{
		if (SingletonGame<GameManager>.Instance.IsWin)
		{
			return;
		}
		_left = false;
		_right = true;
	}
	public void MoveRightUp()
	{
		if (SingletonGame<GameManager>.Instance.IsWin)
		{
			return;
		}
		_right = false;
	}
	public void MoveDown()
	{
		if (SingletonGame<GameManager>.Instance.IsWin)
		{
			return;
		}
		// Acts only over a deep hole or a finish hole, and _down blocks repeat presses until the
		// move completes.
		if (!_down)
		{
			if (deepHole != null)
			{
                SoundManager.Instance.PlaySound("pipe");
                // With gravity at zero and sorting order at -5, the sprite sinks 1 unit behind the
                // pipe over 0.5 seconds. It then goes to outObj, gravity returns to -25, and the
                // camera point and background switch.
                gravity = 0;
				SortPlayer(-5);
				playerTrans.DOMoveY(playerTrans.position.y - 1, .5f).OnComplete(() =>
				{
					gravity = -25;
					SortPlayer(5);
					playerTrans.position = deepHole.outObj.position;
					SingletonGame<SmoothFollow>.Instance.SetCurrentPointCamera(deepHole.pointCamera);

					if (deepHole.pointCamera.bgType.Equals(BgType.Dark))
					{
                        SoundManager.Instance.PlayMusic("theme");
						SingletonGame<GameManager>.Instance.DeactiveBG();
					}
					else
					{
                        SoundManager.Instance.PlayMusic("theme");
						SingletonGame<GameManager>.Instance.ActiveBG();
					}
					_down = false;
					deepHole = null;
				});
				_down = true;
			}
			else if (finishHole != null)
			{
                // The stage is saved before the sink move starts; MapScene loads 1 second after
                // the move completes.
                GameSharePref.SaveStage(finishHole.stage);
                SoundManager.Instance.PlaySound("pipe");
				gravity = 0;
				SortPlayer(-5);
				playerTrans.DOMoveY(playerTrans.position.y - 1, .5f).OnComplete(() =>
				{
					SoundManager.Instance.StopAllMusic();
					DOTween.Sequence()
						   .AppendInterval(1f)
						   .AppendCallback(() =>
						   {
								Application.LoadLevel("MapScene");
						   });
				});
				_down = true;
			}
		}
	}
	/// <summary>
	/// Only sets the height and the flag; Update applies the jump if the player is grounded.
	/// </summary>
	public void JumpLow()
	{
		jumpHeight = jumpHeightMin;
		if (playerStatus == 2 || playerStatus == 3)
		{
			jumpHeight = jumpHeightStatusbig;
		}
		_up = true;
	}
	public void JumpLowUp()
	{
		_up = false;
	}
	public void JumpHigh()
	{
        jumpHeight = jumpHeightMax;
		if (playerStatus == 2 || playerStatus == 3)
		{
			jumpHeight = jumpHeightStatusbig;
		}
		_up = true;
	}
	public void JumpHighUp()
	{
		_up = false;
	}
	public void Fire()
	{
		isFire = true;
	}
	public void FireUp()
	{
		isFire = false;
	}

    #endregion

    #region status
    public void ActiveHead()
	{
        head.SetActive(true);
	}
	public void DeActiveHead()
	{
		head.SetActive(false);
	}
	/// <summary>
	/// Status never goes above 3; each call saves the result.
	/// </summary>
	public void SetPlayerStatus()
	{
		if (playerStatus == 1)
		{
			playerStatus = 2;
			jumpHeight = jumpHeightStatusbig;
		}
		else if (playerStatus == 2)
		{
			playerStatus = 3;
			canFire = true;
			jumpHeight = jumpHeightStatusbig;
		}
		GameSharePref.SavePlayerStatus(playerStatus);
	}
	/// <summary>
	/// Drops status 2 or 3 to 1. After 0.05 seconds it resets scale to Vector3.one, which also
	/// faces the player right, and turns off firing; this runs even if the player was already at
	/// status 1.
	/// </summary>
	public void LoseStatus()
	{
		if (playerStatus == 2 || playerStatus == 3)
		{
            SoundManager.Instance.PlaySound("pipe");
            playerStatus = 1;
			jumpHeight = jumpHeightMax;
		}
		if(playerStatus == 1)
		{
			DOTween.Sequence()
					   .AppendInterval(0.05f)
					   .AppendCallback(() =>
					   {
						   playerTrans.localScale = Vector3.one;
						   canFire=false;
					   });
		}
		GameSharePref.SavePlayerStatus(playerStatus);
	}
	public bool IsSmall()
	{
		return playerStatus == 1;
	}
	public bool IsBig()
	{
		return playerStatus == 2;
	}
	public bool IsBullet()
	{
		return playerStatus == 3;
	}
	/// <summary>
	/// MoveDown uses this to draw the player behind pipes while sinking and in front again
	/// afterwards.
	/// </summary>
	public void SortPlayer(int sortorder)
	{
		render.sortingOrder = sortorder;
	}
    #endregion
}
