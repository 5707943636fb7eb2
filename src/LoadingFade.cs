/*
 * Animates a loading screen character. OnEnable resets the counters and places the role at the
 * left. Each frame then slides it right while a GenerateCell exists on the main camera, and the
 * sprite changes every tenth frame.
 */
using UnityEngine;

using UnityEngine.UI;

public class LoadingFade : MonoBehaviour
{
    bool enable;
    GenerateCell cell;
    float curr;
    public Sprite[] rolesani;
    public Image role;
    int time;
    int spIndex;

    void OnEnable()
    {
        enable = true;
        time = 0;
        spIndex = 0;
        curr = 0;
        cell = Camera.main.GetComponent<GenerateCell>();
        role.transform.position = new Vector3(-4.7f,role.transform.position.y,100);
    }

    // Update is called once per frame
    void Update()
    {

        if (cell)
        {
            int state = cell.LoadSucc();
            if (role.transform.position.x < 4)
            {
                // Stepping 0.1 per frame from -4.7, the role reaches x=4 after about 87 frames and
                // then stays there.
                role.transform.position += Vector3.right * 0.1f;
            }


        }
        time ++;
        if (time % 10==0)
        {
            spIndex++;
            // The modulo wraps the index, so the frames loop continuously.
            role.sprite = rolesani[spIndex % rolesani.Length];
        }
    }

  
}
