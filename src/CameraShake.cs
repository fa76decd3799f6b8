using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public bool ShakeCam;
    private float jumpIter = 9.5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(ShakeCam)
        {
            Shake();
        }            
    }

    void Shake()
    {
        // Cleared first so the shake starts once per request, not every frame while the flag stays
        // set.
        ShakeCam = false;
        // Perlin noise at a fixed point is constant, so p is the same on every shake: roughly
        // noise times 10, squared, times 0.3.
        float p = (Mathf.PerlinNoise(jumpIter, 0) * 10);
        p = p * p * .3f;
        float amp = p * .2f;
        float time = .42f;
        float outtime = 1.6f;
        LTDescr shakeTween = LeanTween.rotateAroundLocal(gameObject, Vector3.right, amp, time).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(-1);
        // Fades the looping shake's amplitude from amp to 0 over 1.6 s, then cancels the rotate
        // tween, which would otherwise repeat forever.
        LeanTween.value(gameObject, amp, 0, outtime).setOnUpdate((float val) =>
        {
            shakeTween.setTo(Vector3.right * val);
        }).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => LeanTween.cancel(shakeTween.id));
    }
}
