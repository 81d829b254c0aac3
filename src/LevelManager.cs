/*
 * Base for every level mode. Awake pauses the game, fills four rank thresholds, finds the player
 * and enemy manager, then calls the subclass's InitLevel; StartLevel later unpauses. Each Update
 * runs the clock, raises the rank as progress crosses thresholds, refreshes the bar and then calls
 * UpdateLevel, while subclasses change progress through the Register hooks. Once levelComplete is
 * set, CompleteLevel stores the rank in GameManager, may place a warp gate ahead of the player and
 * wait until the player nears it, then loads the intermission scene.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public abstract class LevelManager : MonoBehaviour {
    public Spline spline;
    public Player player;

    public float time;
    public bool timeLimit;

    public bool disabledShooting = true;
    public bool disabledEating = true;

    public GameObject warpGate;

    public float[] exposedRankRequirements = new float[4];
    private float[] rankRequirements = new float[4];

    protected int progress;

    public TunnelCamera camera;

    public UISlider progressBar;
    public UILabel timeLabel;
    public UILabel nextRankLabel;
    public UILabel currentRankLabel;

    protected EnemyManager enemyManager;

    public bool levelComplete;

    private int currentRank;

    private bool paused;

    private bool completing;

    private void Awake() {
        HOTween.Init(true, true, true);

        // Starts paused with timeScale 0; StartLevel hides the instructions and toggles it back.
        TogglePause();

        // Missing entries continue from the previous one plus one, or 1 at index 0, so an exposed
        // {5, 10} becomes {5, 10, 11, 12}.
        for (int i = 0; i < rankRequirements.Length; i++) {
            if (i < exposedRankRequirements.Length) {
                rankRequirements[i] = exposedRankRequirements[i];
            } else if(i > 0) {
                rankRequirements[i] = rankRequirements[i - 1] + 1;
            } else {
                rankRequirements[i] = 1;
            }
        }
        
        player = FindObjectOfType(typeof (Player)) as Player;
        enemyManager = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
        
        InitLevel();

        // timeLimit is read here after InitLevel sets it, so subclasses that set it in InitLevel
        // still keep the inspector time.
        if (!timeLimit) {
            time = 0;
            timeLabel.text = string.Empty;
        }
    }

    // Update is called once per frame
    private void Update() {
        // Once complete, whether the time ran out or the player died, CompleteLevel is started a
        // single time and the level stops updating.
        if (levelComplete) {
            if (!completing) {
                completing = true;
                StartCoroutine(CompleteLevel());
            }
            return;
        }

        if (Input.GetKeyDown(KeyCode.P)) {
            TogglePause();
        }

        if (Input.GetKeyDown(KeyCode.S)) {
            progressBar.sliderValue = 0.5f;
        }

        if (timeLimit) {
            // The clock only counts down while positive; reaching zero with a living player ends
            // the level.
            if (time <= 0 && !levelComplete && !player.isDead()) {
                levelComplete = true;
            }
            
            if (time > 0) {
                time -= Time.deltaTime;
            }
            
            // Shows minutes and seconds, so 125.7 s displays as 02:05.
            timeLabel.text = string.Format("{0:00}:{1:00}", (int) (time/60), (int) time%60);
        } else {
            time += Time.deltaTime;
        }

        // Advances at most one rank per frame; at the last rank the labels switch to S instead.
        if (progress >= rankRequirements[currentRank]) {
            if (currentRank < rankRequirements.Length - 1) {
                currentRank++;

                string[] ranks = {"C", "B", "A", "S"};

                if (nextRankLabel && currentRankLabel) {
                    if (rankRequirements.Length <= ranks.Length) {
                        currentRankLabel.text = nextRankLabel.text;
                        nextRankLabel.text = ranks[currentRank];
                    }
                }
            } else if (currentRank == rankRequirements.Length-1 && nextRankLabel && currentRankLabel) {
                currentRankLabel.text = "S";
                nextRankLabel.text = string.Empty;
            }
        }
        
        if (progressBar) {
            // Shows the fraction of the current rank's threshold, so progress 6 against 10 gives
            // 0.6.
            progressBar.sliderValue = progress / rankRequirements[currentRank];
        }

        UpdateLevel();
    }

    protected IEnumerator CompleteLevel() {
        HOTween.Kill();
        
        // Picks the rank letter by index, so currentRank 2 gives "B"; only the last rank with its
        // threshold met becomes "S".
        GameManager.rank = new[] { "F", "C", "B", "A" }[currentRank];

        if (currentRank == rankRequirements.Length - 1 && progress >= rankRequirements[currentRank]) {
            GameManager.rank = "S";
        }

        if (warpGate != null) {
            float playerTimeParam = player.motor.TimeParam;
            float splineLength = spline.Length;

            // The gate goes 50 world units ahead of the player, converted to a parameter and
            // wrapped, and the camera stops 15 units before it. With a spline length of 500 and
            // the player at 0.95, the gate is at 1.05, stored as 0.05, and the stop point is 1.02.
            float unwrappedWarpGateTimeParam = playerTimeParam + 50/splineLength;
            float warpGateTimeParam = SplineUtilities.SplineUtils.WrapValue(
                unwrappedWarpGateTimeParam,
                0,
                1,
                WrapMode.Loop);

            float unwrappedCameraStopTimeParam = unwrappedWarpGateTimeParam - 15/splineLength;

            // Spawn gate
            Vector3 warpGatePosition = spline.GetPositionOnSpline(warpGateTimeParam);

            warpGate.transform.position = warpGatePosition;

            Quaternion splineOrientation = spline.GetOrientationOnSpline(warpGateTimeParam);
            // The gate's forward is the spline's local up and its up is the spline's backward
            // direction at that point.
            warpGate.transform.rotation = Quaternion.LookRotation(splineOrientation*Vector3.up, splineOrientation*-Vector3.forward);

            warpGate.SetActive(true);

            while (true) {
                float unwrappedPlayerTimeParam = player.motor.TimeParam;

                // Adds 1 once the player crosses the 0/1 seam so the value compares with the
                // unwrapped stop point; at 0.03 it reads 1.03, which is past 1.02.
                if (unwrappedPlayerTimeParam < playerTimeParam) {
                    unwrappedPlayerTimeParam = 1 + unwrappedPlayerTimeParam;
                }

                if (unwrappedPlayerTimeParam > unwrappedCameraStopTimeParam) {
                    break;
                }

                yield return null;
            }

            camera.paused = true;
            player.collider.enabled = false;

            // WaitForSeconds uses scaled time, so this only elapses while the game is unpaused.
            yield return new WaitForSeconds(3f);
        }

        Application.LoadLevel("Intermission");
    }

    public void RecycleEnemy(Enemy enemy) {
        enemyManager.Recycle(enemy);
    }

    public void TogglePause() {
        if (!paused) {
            Time.timeScale = 0;

            paused = true;
        } else {
            paused = false;

            Time.timeScale = 1;
        }
    }

    public void StartLevel() {
        GameObject.Find("LevelInstructions").SetActive(false);
        GameObject.Find("InstructionsBackground").SetActive(false);
        GameObject.Find("StartButton").SetActive(false);

        TogglePause();
    }

    public virtual void RegisterKill(Enemy enemy) {
    }
    protected virtual void InitLevel() {
    }

    protected virtual void UpdateLevel() {
    }

    public virtual void RegisterEaten(Enemy enemy) {
    }

    public virtual void RegisterPickup(Collectable collectable) {
    }

    // Player has hit an enemy
    public virtual void RegisterPlayerHit() {
        // Default penalty is three progress per hit, floored at zero.
        progress = Mathf.Max(progress - 3, 0);
    }
}
