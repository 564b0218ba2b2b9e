using UnityEngine;

public class ForkliftController : MonoBehaviour
{
    private bool forkliftUp = false;

    public Transform Tines; // the tine object that raises and lowers
    public Transform Forklift; // the whole forklift object to be raised
    public float tinesStart; // the base y-value of the tines, starting at their lowest point
    public float tinesEnd; // the maximum height of the tines, will be lifing forklift at this point.
    private bool tinesMoving = false; // if the tines are currently moving
    private bool tinesMovingUp = false; // false - tines go down, true - tines go up
    public float tinesMoveTime = 1f; // the period it takes to move the tines to their target height.

    public float MovementSpeed = 3f; // the speed at which the forklift moves when the stick is forward.

    public float degreesPerSecond = 60f; // the number of degrees per second the forklift can turn when left or right.

    private float tinesPosition; // current y-value of the tines
    private float tinesTime; // the current time elapsed raising the tines.

    public Transform[] upRayStarts; // the transform from which the up raycast should emanate while the tines are going up.
    public Transform[] downRayStarts; // the transform from which the down raycast should emanate while the tines are going down.

    private float tineKeyDelay; // the delay while waiting for up/down command.

    public AudioClip forkliftClip; // the sound played when the tines are moving
    public AudioClip backupClip; // the sound played when the forklift is reversing

    private AudioSource forkliftSound; // the audio source for the forklift
    private AudioSource backupSound; // audio source for the backup sound.

    private Rigidbody rigidBody;
    private Transform playerCamera; // the camera representing the player's viewpoint.
    private int boxesInTrigger = 0; // number of crates currently inside the forklift's trigger.
    private Transform carriedCrate; // the crate object currently being carried.


    // Start is called before the first frame update
    void Start()
    {
        tinesPosition = tinesStart;
        rigidBody = GetComponent<Rigidbody>();
        playerCamera = GetComponentInChildren<Camera>().transform;
        rigidBody.maxAngularVelocity = 0; // don't allow the forklift to fling crates. Because that would be funny.

        forkliftSound = gameObject.AddComponent<AudioSource>();
        forkliftSound.clip = forkliftClip;
        backupSound = gameObject.AddComponent<AudioSource>();
        backupSound.loop = true;
        backupSound.clip = backupClip;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.ShouldUpdate)
        {
            return;
        }


        // The downward raycast result, true when no crate lies beneath the tines.
        bool bottomClear = BottomClear();
        tineKeyDelay += Time.deltaTime;
        // Keeps only the yaw each frame so collisions can never tip or roll the forklift.
        transform.rotation = Quaternion.AngleAxis(transform.rotation.eulerAngles.y, Vector3.up);
        if (tinesMoving)
        {

            if (tinesMovingUp)
            {

                tinesTime += Time.deltaTime;

                // tinesTime over tinesMoveTime is clamped by Lerp, so overshooting on the last
                // frame still lands exactly on tinesEnd.
                tinesPosition = Mathf.Lerp(tinesStart, tinesEnd, tinesTime / tinesMoveTime);
                Tines.transform.localPosition = new Vector3(Tines.transform.localPosition.x, tinesPosition, Tines.transform.localPosition.z);

                if (tinesTime > tinesMoveTime)
                {
                    tinesMoving = false;

                }

            }
            else
            {
                tinesTime += Time.deltaTime;

                tinesPosition = Mathf.Lerp(tinesEnd, tinesStart, tinesTime / tinesMoveTime);
                Tines.transform.localPosition = new Vector3(Tines.transform.localPosition.x, tinesPosition, Tines.transform.localPosition.z);

                if (tinesTime > tinesMoveTime)
                {
                    tinesMoving = false;

                    // A carried crate is dropped only once the tines reach the bottom.
                    if (carriedCrate != null)
                    {
                        releaseCrate();
                    }
                }
            }
        }



        if (Input.GetAxis("Raise") > 0) // shift for tines up, down and menu
        {
            if (tineKeyDelay > .5f) // .5s between movements to avoid multiple presses.
            {
                tineKeyDelay = 0;
                // Starting a raise, or reversing a lowering, is refused while something sits under
                // the tines.
                if (!tinesMovingUp || bottomClear) // when tines move up, check for obstructions
                {

                    if (tinesMoving)
                    {
                        tinesMovingUp = !tinesMovingUp;
                        // Mirrors elapsed time so the reversed move starts from the current
                        // height; for example 0.3s into a 1s move becomes 0.7s.
                        tinesTime = tinesMoveTime - tinesTime;
                    }
                    else
                    {
                        if(tinesMovingUp == false) // pick up a crate on the way up if there is one
                        {
                            // Looks for a crate only when starting upward from rest, never
                            // mid-move.
                            findCrate();
                            if(carriedCrate != null) // make sure the colliders are all disabled so we don't launch the crates
                            {
                                BoxCollider[] bc = (carriedCrate.GetComponentsInChildren<BoxCollider>());
                                foreach(BoxCollider box in bc)
                                {
                                    box.enabled = false;
                                }
                            }

                        }
                        tinesMovingUp = !tinesMovingUp;
                        tinesMoving = true;
                        tinesTime = 0;
                    }
                    // sound starts playing on id for raise and lower, done even if no motion.
                    if(forkliftSound != null)
                    {
                        forkliftSound.Play();
                    }

                }
            }
        }

        // Lowering onto a crate below turns the tines back up from their current height.
        if (tinesMoving == true && tinesMovingUp == false && !bottomClear) // reverse direction of tines if blocked from top
        {
            tinesMovingUp = true;
            tinesTime = tinesMoveTime - tinesTime;
        }

        // Velocity is cleared every frame so only the stick input moves the forklift.
        rigidBody.velocity = Vector3.zero; // reset velocity to avoid bouncing.

        if (Input.GetAxis("Vertical") != 0) // W and S for forklift forward and back.
        {

            // Follows the camera's forward vector, so the camera must stay level with the
            // forklift's heading.
            rigidBody.velocity = playerCamera.forward * Input.GetAxis("Vertical") * MovementSpeed; // forklift drives in the direction of the camera.

            if (Input.GetAxis("Vertical") < 0) // reverse.
            {
                if (!backupSound.isPlaying) // make noise when reversing.
                {
                    backupSound.volume = GameSettings.SoundVolume;
                    backupSound.Play();
                }
            }
            else
            {
                backupSound.Stop();
            }
        }
        else
        {
            backupSound.Stop();
        }

        if (Input.GetAxis("Horizontal") < 0) // A and D to turn left and right.
        {
            transform.Rotate(0, -degreesPerSecond * Time.deltaTime, 0); // no rigidbody to avoid off-axis driving.
        }
        else if (Input.GetAxis("Horizontal") > 0)
        {
            transform.Rotate(0, degreesPerSecond * Time.deltaTime, 0);
        }

    }

    /// <summary>
    /// True when none of the downward rays hits the Crates layer within 2 units.
    /// </summary>
    private bool BottomClear()
    {
        // returns true if bottom raycast(s) show no crates in the way.

        foreach (Transform t in downRayStarts)
        {
            if (Physics.Raycast(new Ray(t.position, Vector3.down), 2, LayerMask.GetMask("Crates")))
            {
                return false;
            }
        }

        return true;

    }

    private void OnTriggerEnter(Collider other)
    {

        // Counts crates by tag; the count can drift if a crate is destroyed while inside the
        // trigger.
        if (other.tag == "Crate")
            boxesInTrigger++;

        if (!forkliftUp && boxesInTrigger > 0)
            forkliftUp = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Crate")
            boxesInTrigger--;
    }

    /// <summary>
    /// Attaches the first crate found above any up ray within 1 unit and makes it kinematic so it
    /// rides with the tines.
    /// </summary>
    private void findCrate()
    {
        carriedCrate = null; // start by assuming no crate.

        foreach (Transform t in upRayStarts) // check all the carry rays to see if a crate is on top.
        {
            RaycastHit rch = new RaycastHit();

            if (Physics.Raycast(new Ray(t.position, Vector3.up), out rch, 1, LayerMask.GetMask("Crates")))
            {
                if (rch.collider.tag == "Crate")
                {
                    carriedCrate = rch.collider.transform;
                    carriedCrate.SetParent(Tines);
                    carriedCrate.GetComponent<Rigidbody>().isKinematic = true;

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reverses findCrate: colliders back on, physics back on, unparented.
    /// </summary>
    private void releaseCrate()
    {
        if (carriedCrate == null)
        {
            return;
        }

        BoxCollider[] bc = (carriedCrate.GetComponentsInChildren<BoxCollider>());
        foreach (BoxCollider box in bc)
        {
            box.enabled = true;
        }

        carriedCrate.GetComponent<Rigidbody>().isKinematic = false;

        carriedCrate.SetParent(null);
        carriedCrate = null;

    }
}
