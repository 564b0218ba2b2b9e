using UnityEngine;

public class InletScript : MonoBehaviour
{
    public Transform inletStart;
    public Transform inletEnd;
    public Transform inletConveyor;
    public Transform incomingCrate;

    private float elapsedTime = 0;
    public float incomingTime = 1f;
    private bool bringingIn = false;

    public Transform[] blockedRays;

    private bool isBlocked = false;

    public AudioClip buzzSound;
    private AudioSource buzzSource;

    public bool IsBlocked
    {
        get
        {
            return isBlocked;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        buzzSource = gameObject.AddComponent<AudioSource>();
        buzzSource.clip = buzzSound;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.ShouldUpdate)
        {
            return;
        }


        // Blocked status is refreshed every frame even while a crate is moving in.
        CheckBlocked(); // is there room for another crate?

        if (bringingIn) // while bringing a crate onto the conveyor
        {

            elapsedTime += Time.deltaTime;
            Vector3 position = inletConveyor.localPosition;
            Vector3 start = inletStart.localPosition;
            // Lerp clamps at 1, so the conveyor is at its end once incomingTime has passed.
            position.x = Mathf.Lerp(start.x, inletEnd.localPosition.x, elapsedTime / incomingTime);
            inletConveyor.localPosition = position;

            if (elapsedTime >= incomingTime) // end of movement.
            {
                bringingIn = false;
                incomingCrate.SetParent(null);
                inletConveyor.localPosition = inletStart.localPosition;
                // Crate is placed at the conveyor end in world space after being unparented.
                incomingCrate.position = inletEnd.position;
                incomingCrate = null;
            }
        }

        // A crate arriving while the inlet is blocked is destroyed at once and counted lost.
        if (!bringingIn && incomingCrate != null) // have a crate but not moving onto conveyor yet.
        {
            if (IsBlocked)
            {
                GameManager.Instance.BoxesLost++; // If the inlet is blocked, kose one crate and tget rif of it.
                Destroy(incomingCrate.gameObject);
                incomingCrate = null;
                Buzz();
            }
            else
            {
                incomingCrate.SetParent(inletConveyor);
                incomingCrate.transform.localPosition = Vector3.zero;
                elapsedTime = 0;
                bringingIn = true;
            }
        }
    }


    private void CheckBlocked()
    {

        // Rays are found once from the child named "BlockedRaycasters"; if it is missing the
        // search repeats every frame.
        if (blockedRays.Length == 0)
        {
            FindRays(); // once, look for the children with "BlockedRaycasters"

            // This is since the object located here in the prefab is switched with the appropriate conveyor belt.
        }

        isBlocked = false;
        foreach (Transform t in blockedRays) // if any of them report a hit, we're blocked.
        {
            // Any crate within 0.5 units above a ray blocks the inlet.
            if (Physics.Raycast(t.position, Vector3.up, .5f, LayerMask.GetMask("Crates")))
            {
                isBlocked = true;
                return;
            }
        }
    }

    public void Buzz()
    {
        buzzSource.volume = GameSettings.SoundVolume;
        buzzSource.Play();
    }

    private void FindRays()
    {

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);

            if (t.name == "BlockedRaycasters") // should be transform.FindChild(), but I accidentally changed the names at some point, so...
            {
                blockedRays = new Transform[t.childCount];
                for (int j = 0; j < t.childCount; j++)
                {
                    blockedRays[j] = t.GetChild(j);
                }
                return;
            }
        }
    }

}
