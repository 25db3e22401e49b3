using UnityEngine;

public class exploreEffect : MonoBehaviour
{
    Animator anim;
    public float timeLive;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
       
    }

    // Update is called once per frame
    void Update()
    {
        // normalizedTime counts loops, so timeLive 1.5 removes it midway through the second play.
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime>=timeLive)
        {
            Destroy(this.gameObject);
        }
    }
}
