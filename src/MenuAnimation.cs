using UnityEngine;
using UnityEngine.UI;

public class MenuAnimation : MonoBehaviour
{

    private float timeElapsed;

    public float xMin = -100; // movement limits.
    public float xMax = 2020;

    public RectTransform animatedImage;
    public float timeAcross = 4f; // make crates go faster or slower.

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Wraps back to xMin after timeAcross seconds, looping the image across.
        float x = Mathf.Lerp(xMin, xMax, timeElapsed / timeAcross);
        animatedImage.position = new Vector3(x, animatedImage.position.y, animatedImage.position.z);
        timeElapsed += Time.deltaTime;
        if (timeElapsed > timeAcross)
        {
            timeElapsed = 0;
        }
    }
}
