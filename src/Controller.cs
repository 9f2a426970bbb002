/*
 * Moves a player body left or right from touch halves or arrow/A/D keys, adding a speed boost that
 * builds while one direction is held, and clamps it to a fixed x range. Movement runs only while
 * the GameLogic object reports play. Damage spends a shield first, then a heart stored as UI text,
 * and ends the game at zero. Die sinks the body with a tween, then chains timed Invokes: Reset,
 * then IResetPosition, which restores the start position and canPlay, then IIsKinematicFalse;
 * IShowScore follows separately.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controller : MonoBehaviour {
    public GameObject shield;
    public GameObject shieldBroken;
    public GameObject[] healthUpSounds;
    public GameObject[] healthDownSounds;
    public GameObject[] gameOverSounds;

    GameObject instantiatedShield;

    Rigidbody rb;
    Animator anim;

    public float movementSpeed = 4.8f;
    /// <summary>
    /// Extra speed added to movementSpeed. It grows by SPSDAcceleration per second while the
    /// direction stays the same, is capped at maxSPSD and returns to SPSDDefault after an idle
    /// step.
    /// </summary>
    float SPSD = 0.2f;
    float SPSDDefault = 0.2f;
    float SPSDAcceleration = 5.5f;
    float maxSPSD = 4.4f;
    public float shieldDuration = 20f;
    /// <summary>
    /// Allowed x range for the body; FixedUpdate snaps it back inside when it moves past either
    /// end.
    /// </summary>
    float playerMinXPos = -20.25f;
    float playerMaxXPos = 1.62f;

    Vector3 startPosition;
    /// <summary>
    /// Direction from the last step (0 idle, 1 left, 2 right); it decides whether the boost is
    /// added, grown or reset.
    /// </summary>
    int previousDirection;

    void Start () {
        this.rb = GetComponent<Rigidbody>();
        this.anim = GetComponent<Animator>();
        // Saved once so that IResetPosition can return the body here after a death.
        this.startPosition = this.rb.position;

        // Change some settings based on device
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // On iPhone, speed becomes 4.8 × 0.68 = 3.264, acceleration 5.5 × 0.8 = 4.4 and the
            // boost cap 4.4 × 0.8 = 3.52.
            this.movementSpeed *= 0.68f;
            this.SPSDAcceleration *= 0.8f;
            this.maxSPSD *= 0.8f;
        }
    }

    void FixedUpdate() {
        if (GameObject.Find("GameLogic").GetComponent<GameLogic>().IsPlaying()) {
            int moveDirection = 0;
            float moveSpeed = this.movementSpeed;

            // Get Direction
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                // Only an exact single touch steers; two or more fingers leave the direction idle.
                if (Input.touchCount == 1) {
                    Touch finger = Input.GetTouch(0);

                    // Screen.width / 2 is integer division, and a touch exactly on that x matches
                    // neither branch, so it stays idle.
                    if (finger.position.x < Screen.width / 2) {
                        moveDirection = 1; // left
                    } else if (finger.position.x > Screen.width / 2) {
                        moveDirection = 2; // right
                    }
                }
            } else {
                if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {
                    moveDirection = 1; // left
                } else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
                    moveDirection = 2; // right
                } else {
                    moveDirection = 0; // idle
                }
            }

            // Manage SPSD (Speed per sec delta - only time states not moving)
            if (previousDirection != 0) {
                moveSpeed += this.SPSD;
            } else {
                this.SPSD = this.SPSDDefault;
            }

            // Set SPSD
            if (previousDirection == moveDirection) {
                this.SPSD += this.SPSDAcceleration * Time.deltaTime;

                // Limit SPSD
                if (this.SPSD > this.maxSPSD) {
                    this.SPSD = this.maxSPSD;
                }
            } else {
                previousDirection = moveDirection;
            }

            // Move
            switch (moveDirection) {
                case 0: // idle
                    this.SetAnimationState(0);
                    break;
                case 1: // left
                    this.SetAnimationState(1);
                    // Clearing velocity stops leftover physics motion from combining with the
                    // MovePosition step.
                    this.rb.velocity = Vector3.zero;
                    this.rb.MovePosition(new Vector3(this.rb.position.x - moveSpeed * Time.deltaTime, this.rb.position.y, this.rb.position.z));
                    break;
                case 2: // right
                    this.SetAnimationState(2);
                    this.rb.velocity = Vector3.zero;
                    this.rb.MovePosition(new Vector3(this.rb.position.x + moveSpeed * Time.deltaTime, this.rb.position.y, this.rb.position.z));
                    break;
            }

            // Limit Player Move
            if (this.rb.position.x < this.playerMinXPos) {
                this.rb.MovePosition(new Vector3(this.playerMinXPos, this.rb.position.y, this.rb.position.z));
            } else if (this.rb.position.x > this.playerMaxXPos) {
                this.rb.MovePosition(new Vector3(this.playerMaxXPos, this.rb.position.y, this.rb.position.z));
            }
        }
    }

    void SetAnimationState(int state) {
        // Animator states used here: 0 idle, 1 left, 2 right, 3 for the death in Die.
        this.anim.SetInteger("CharacterState", state);
    }

    public void Reset() {
        this.SetAnimationState(0);
        // Invoke looks the method up by name, so renaming IResetPosition silently stops the reset.
        Invoke("IResetPosition", 0.6f);
    }

    public void Die() {
        GameObject.Find("Score").GetComponent<Score>().SaveScore();
        // Kinematic mode stops physics from acting on the body while the death tween moves it.
        this.rb.isKinematic = true;
        this.SetAnimationState(3);

        // After a 1.2 s delay the body sinks 0.32 units over 0.8 s, then drops 3 more units. Reset
        // restores it 0.6 s later, and the score shows at about the same time.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", this.rb.transform.position.y,
            "to", this.rb.transform.position.y - 0.32f,
            "time", 0.8f,
            "delay", 1.2f,
            "onupdate", (System.Action<object>)((value) => {
                this.rb.MovePosition(new Vector3(this.rb.position.x, (float)value, this.rb.position.z));
            }),
            "oncomplete", (System.Action<object>)((value) => {
                this.rb.MovePosition(new Vector3(this.rb.position.x, this.rb.transform.position.y - 3f, this.rb.position.z));
                this.Reset();
                Invoke("IShowScore", 0.6f);
            })
        ));
    }

    void IShowScore() {
        GameObject.Find("GameLogic").GetComponent<GameLogic>().ShowScore();
        GameObject.Find("GameLogic").GetComponent<GameLogic>().ShowAdOnDeath();
    }

    void IResetPosition() {
        this.rb.MovePosition(this.startPosition);
        GameObject.Find("GameLogic").GetComponent<GameLogic>().canPlay = true;
        Invoke("IIsKinematicFalse", 0.2f);
    }
    void IIsKinematicTrue() {
        this.rb.isKinematic = false;
    }
    void IIsKinematicFalse() {
        this.rb.isKinematic = false;
    }

    /// Interactions
    /// 
    public void IncreaseHealth() {
        // Health lives only in the HeartsCount text; int.Parse throws if that text is not an
        // integer.
        int healthCount = int.Parse(GameObject.Find("Heart/HeartsCount").GetComponent<Text>().text);
        GameObject.Find("Heart/HeartsCount").GetComponent<Text>().text = (healthCount + 1).ToString();

        if (this.healthUpSounds.Length > 0) {
            // The integer Random.Range excludes its upper bound, so any entry can play; the sound
            // spawns at the player with no rotation.
            Instantiate(this.healthUpSounds[Random.Range(0, this.healthUpSounds.Length)], transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
        }
    }

    public void Damage() {
        if (GameObject.Find("GameLogic").GetComponent<GameLogic>().IsPlaying()) {
            // A shield takes the whole hit. Without one, "2" becomes "1", and a hit at "1" sets
            // "0", ends the game and plays a game-over sound.
            if (HasShield()) {
                DestroyShield();
            } else {
                int healthCount = int.Parse(GameObject.Find("Heart/HeartsCount").GetComponent<Text>().text);

                if (healthCount > 1) {
                    GameObject.Find("Heart/HeartsCount").GetComponent<Text>().text = (healthCount - 1).ToString();

                    if (this.healthDownSounds.Length > 0) {
                        Instantiate(this.healthDownSounds[Random.Range(0, this.healthDownSounds.Length)], transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
                    }
                } else {
                    GameObject.Find("Heart/HeartsCount").GetComponent<Text>().text = "0";
                    GameObject.Find("GameLogic").GetComponent<GameLogic>().EndGame();

                    if (this.gameOverSounds.Length > 0) {
                        Instantiate(this.gameOverSounds[Random.Range(0, this.gameOverSounds.Length)], transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
                    }
                }
            }
        }
    }

    public bool HasShield() {
        // This uses UnityEngine.Object's bool conversion, which is false for null and for a
        // destroyed object.
        return (this.instantiatedShield)? true: false;
    }

    public void CreateShield() {
        // A second call keeps the existing shield and only restarts its duration instead of
        // stacking another one.
        if (!this.instantiatedShield) {
            this.instantiatedShield = Instantiate(this.shield, gameObject.transform);
        }
        this.instantiatedShield.GetComponent<Shield>().SetShieldDuration(shieldDuration);
    }

    public void DestroyShield() {
        if (HasShield()) {
            Destroy(this.instantiatedShield);
            // The broken-shield effect is parented to the player, and its position serves as the
            // centre for clearing rocks.
            GameObject FX_ShieldBroken = Instantiate(this.shieldBroken, gameObject.transform);
            float distanceForDestroy = 6f;

            // Destroy all the rocks whose squared distance is below 6f
            foreach (GameObject rock in GameObject.FindGameObjectsWithTag("Rock")) {
                Debug.Log((FX_ShieldBroken.transform.position - rock.transform.position).sqrMagnitude);
                // A squared distance under 6 means a radius of about 2.45 units.
                if ((FX_ShieldBroken.transform.position - rock.transform.position).sqrMagnitude < distanceForDestroy) {
                    rock.GetComponent<Rock>().DestroyObject(true);
                }
            }
        }
    }
}
