/*
 * Moves the character by tap: a short tap is raycast against the "OPenScene" layer and sends it
 * walking with a NavMeshAgent either to a floor point or to the sofa, while other callers can send
 * it to a room's exit point and then load that scene. Movement state is shared through
 * DAL.DALPetInfo flags (moving, seated, heading to another scene) plus the local _is_move_sofa
 * flag. Update reads the first touch each frame and, while the moving flag is set, keeps steering
 * toward _snap_pos and picks Moving or Stopping by comparing the remaining distance with the
 * agent's stopping distance. Start fetches nav and _rig, so moves need it to have run.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GirlMove : MonoBehaviour
{
    public static GirlMove instance;

    private NavMeshAgent nav;
    private GLAniController _anictl;
    private Rigidbody _rig;
    

    public GameObject _safa_point;
    public Transform _tobedroom_position;
    public Transform _todinnerroom_position;
    public Transform _tocleanroom_position;
    public Transform _todressroom_position;
    public Transform _tofoodroom_position;
    public Transform _sofa_position;
    public Transform _sofa_pet_position;
    

    /// <summary>
    /// Screen position where the current touch began, compared with the release point in TouchEnd.
    /// </summary>
    private Vector3 _begin_point = Vector3.zero;

    private string scene_name_o = string.Empty;

    public GameObject _camera;

    public float turnSmoothing = 15f;

    /// <summary>
    /// Walk target; OnGroundClick always overwrites its Y with 0.1.
    /// </summary>
    public Vector3 _snap_pos = Vector3.zero;
    /// <summary>
    /// Set by SetGirlToSoFa and cleared in MoveEndSoFa; while set, IS_CanTouch refuses taps and
    /// Stopping takes the sofa branch.
    /// </summary>
    private bool _is_move_sofa;

    private Quaternion start_r;
    private Quaternion end_r;

    private void Awake()
    {
        instance = this;
        // Each Awake clears all three shared flags, so IS_CanTouch and Update start from a
        // standing, idle, in-scene state.
        DAL.DALPetInfo.SetSitSoFa(false);
        DAL.DALPetInfo.SetMoving(false);
        DAL.DALPetInfo.SetIsToOtherScene(false);
    }

    void TouchBegin(Vector3 pos)
    {
        _begin_point = pos;
    }


    void TouchMove(Vector3 point)
    {
    }

    void TouchEnd(Vector3 point)
    {
        if (IsMouseOverUI || !IS_CanTouch())
        {
            return;
        }
        // Release within 25 pixels of the start counts as a tap: start (100,100), end (110,120)
        // gives about 22.4, accepted; a 30-pixel swipe is ignored.
        float distance = Vector3.Distance(_begin_point, point);
        if (distance <= 25f)
        {
            Ray ray = Camera.main.ScreenPointToRay(point);
            RaycastHit hit;
            LayerMask mMask = (1 << LayerMask.NameToLayer("OPenScene"));
            if (Physics.Raycast(ray, out hit, 50f, mMask.value))
            {
                // Matching is by collider name substring, and "floor" is tested first, so a name
                // containing both words is treated as floor.
                if (hit.collider.name.Contains("floor"))
                {
                    this.OnGroundClick(hit.point);
                }
                else if(hit.collider.name.Contains("sofa"))
                {
                    SetGirlToSoFa();
                }
            }
        }
    }

    /// <summary>
    /// An unrecognised scene name leaves pos at the origin, so the walk heads to X=0, Z=0 before
    /// the scene loads.
    /// </summary>
    public void SetGirlToOtherScene(string scene_name)
    {
        Vector3 pos = Vector3.zero;
        scene_name_o = scene_name;
        if (scene_name_o == "BedRoom_Scene")
        {
            pos = _tobedroom_position.position;
        }
        else if (scene_name_o == "DiningRoom_Scene")
        {
            pos = _todinnerroom_position.position;
        }
        else if (scene_name_o == "CloakRoom_Scene")
        {
            pos = _todressroom_position.position;
        }
        else if(scene_name_o == "CleanRoom_Scene")
        {
            pos = _tocleanroom_position.position;
        }
        else if(scene_name_o == "Scene_PickFood")
        {
            pos = _tofoodroom_position.position;
        }
        // While sleeping there is no walk; the scene change starts at once.
        if (DAL.DALPetInfo.IsSleeping())
        {
            MoveEndToScene();
        }
        else
        {
            OnGroundClick(pos);
            // Stopping reads this flag on arrival to start the scene change, and IS_CanTouch reads
            // it to refuse taps meanwhile.
            DAL.DALPetInfo.SetIsToOtherScene(true);
        }
    }

    void MoveEndToScene()
    {
        if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
        {
            GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.5f);
        }
        SceneChangerBehaviourScript.GotoScene(scene_name_o, true);
    }

    public void SetGirlToSoFa()
    {
        _is_move_sofa = true;
        OnGroundClick(_sofa_position.position);
    }

    void MoveEndSoFa()
    {
        _is_move_sofa = false;
        // Disabling the agent and making the body kinematic lets the transform be placed on the
        // sofa pose without being moved off it; OnGroundClick undoes both.
        nav.enabled = false;
        _rig.isKinematic = true;
        DAL.DALPetInfo.SetSitSoFa(true);
        if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
        {
            GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.5f);
        }
        this.transform.position = _sofa_pet_position.position;
        this.transform.rotation = _sofa_pet_position.rotation;
    }

    public void SetCameraToListen()
    {
        
    }

    public void SetCameraLeven()
    {
    }


    public static bool IsMouseOverUI
    {
        get
        {
            Vector3 mousePos = Input.mousePosition;
            // True whenever the UICamera raycast at the mouse position hits any collider.
            GameObject obj = UICamera.Raycast(mousePos) ? UICamera.lastHit.collider.gameObject : null;
            if (obj != null)
            {
                return true;
            }
            return false;
        }
    }

    bool IS_CanTouch()
    {
        bool can_touch = true;
        if (DAL.DALPetInfo.IsSleeping())
        {
            return false;
        }
        if (DAL.DALPetInfo.IsToOtherScene())
        {
            return false;
        }
        if (DAL.DALPetInfo.CanListen)
        {
            return false;
        }
        if (_is_move_sofa)
        {
            return false;
        }
        return can_touch;
    }

    // Use this for initialization
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        _anictl = FindObjectOfType<GLAniController>();
        _rig = GetComponent<Rigidbody>();
        // The agent drives position only; rotation is smoothed by hand in Moving.
        nav.updateRotation = false;
        nav.updatePosition = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    TouchBegin(touch.position);
                    break;
                case TouchPhase.Moved:
                    TouchMove(touch.position);
                    break;
                case TouchPhase.Ended:
                    TouchEnd(touch.position);
                    break;
            }
        }
        if (DAL.DALPetInfo.IsMoving())
        {
            // Destination and Resume are reapplied every frame while the moving flag is set.
            nav.SetDestination(_snap_pos);
            nav.Resume();
            float d = Vector3.Distance(_snap_pos, this.transform.position);
            // Distance includes the height gap to Y 0.1; with stoppingDistance 0.5, a remaining
            // 0.4 ends the walk.
            if (d > nav.stoppingDistance)
            {
                Moving();
            }
            else
            {
                Stopping();
            }
        }
    }

    void Stopping()
    {
        // Clearing the flag first keeps Update from calling Stopping again next frame.
        DAL.DALPetInfo.SetMoving(false);
        if (DAL.DALPetInfo.IsToOtherScene())
        {
            DAL.DALPetInfo.SetIsToOtherScene(false);
            MoveEndToScene();
        }
        if (_is_move_sofa)
        {
            MoveEndSoFa();
            _anictl.MSitSofaIdle();
        }
        else
        {
            _anictl.MStartIdleAnimation();
        }
    }

    void Moving()
    {
        _anictl.MMoveIdle();
        // Lerp factor is turnSmoothing times deltaTime: 15 × 0.016 turns about 24% of the
        // remaining angle per frame at 60 fps.
        Quaternion targetRotation = Quaternion.LookRotation(nav.desiredVelocity);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, turnSmoothing * Time.deltaTime);
    }

    public void OnGroundClick(Vector3 position)
    {
        // A new move while seated first stands up: fade, re-enable the agent and restore physics.
        if (DAL.DALPetInfo.IsSitSoFa())
        {
            DAL.DALPetInfo.SetSitSoFa(false);
            if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
            {
                GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.5f);
            }
            nav.enabled = true;
            _rig.isKinematic = false;
        }
        DAL.DALPetInfo.SetMoving(true);
        // The hit height is discarded; only X and Z of the clicked point are kept.
        _snap_pos.Set(position.x, 0.1f, position.z);
    }
}
