using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OutletScript : MonoBehaviour
{
    public Transform outletStart;
    public Transform outletEnd;
    public Transform outletConveyor;
    public Transform outgoingCrate;

    public List<CrateScript> outQueue = new List<CrateScript>(); // crates waiting to be moved out at this station.

    private float elapsedTime = 0;
    public float outgoingTime = 1f; // time to bring the next crate out.
    private bool takingOut = false;

    public int station; // store which station this is.

    // Start is called before the first frame update
    void Start()
    {
        // station must be between 0 and 3 to index the letters.
        GetComponentInChildren<Text>().text = "WXYZ"[station].ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.ShouldUpdate)
        {
            return;
        }

        
        if (takingOut)
        {
            // move crate on to track
            elapsedTime += Time.deltaTime;
            Vector3 position = outletConveyor.localPosition;
            Vector3 start = outletStart.localPosition;
            position.x = Mathf.Lerp(start.x, outletEnd.localPosition.x, elapsedTime / outgoingTime);
            outletConveyor.localPosition = position;

            // Delivery counts toward finishing the level only when the conveyor reaches its end.
            if (elapsedTime >= outgoingTime)
            {
                takingOut = false;
                outgoingCrate.SetParent(null);
                Destroy(outgoingCrate.gameObject);
                outgoingCrate = null;
                GameManager.Instance.RemainingCrates--;
            }
        }

        // Only one crate is sent out at a time, and only in its due round.
        if (!takingOut && outQueue.Count > 0) // assumes no crates are queued when a round turns over.
        {
            for(int i=0; i<outQueue.Count; i++)
            {
                CrateScript cs = outQueue[i];
                if(cs == null)
                {
                    // Removing shifts the list, so the next entry is skipped until a later frame.
                    outQueue.RemoveAt(i);
                }
                else if (cs.ExitRound == GameManager.Instance.GameRound) // if round is right, take out of queue and bring to conveyor.
                {
                    outQueue.RemoveAt(i);
                    outgoingCrate = cs.transform;
                    // Moves the conveyor start to the crate so it leaves from where it was set
                    // down.
                    outletStart.position = outgoingCrate.transform.position;
                    outletConveyor.transform.localPosition = outletStart.localPosition;
                    outgoingCrate.SetParent(outletConveyor);

                    outgoingCrate.GetComponent<Rigidbody>().isKinematic = true;

                    BoxCollider[] bc = (outgoingCrate.GetComponentsInChildren<BoxCollider>()); // make sure to disable collider.
                    foreach (BoxCollider box in bc)
                    {
                        box.enabled = false;
                    }

                    elapsedTime = 0;
                    takingOut = true;
                    break; // only take out one no matter what.

                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Crate")
        {
            CrateScript cs = other.gameObject.GetComponent<CrateScript>();
            // Only crates for this station queue; a crate with no CrateScript would throw here.
            if (!outQueue.Contains(cs) && cs.ExitStation == station) // crates for other stations can still pass through.
            {
                outQueue.Add(cs);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Crate")
        {
            CrateScript cs = other.gameObject.GetComponent<CrateScript>();
            if (outQueue.Contains(cs))
            {
                outQueue.Remove(cs);
            }
        }
    }
}
