using UnityEngine;

/*
 * Recoil of a shooter: every shot kicks the object back in proportion to the shot's speed, and the kick eases back to rest.
 */
public class PlayerShooterFX : MonoBehaviour
{
    public float recoilScale = 0.02f;   //Distance kicked back per unit of shot speed
    public float recoilEase = 10;       //Share of the kick taken back per second
    public float recoil;                //Kick still to take back

    public void addRecoilAnimation(float speed_)
    {
        recoil += speed_ * recoilScale;
        transform.Translate(new Vector3(-speed_ * recoilScale, 0, 0));
    }
    void Update()
    {
        float back = recoil * recoilEase * Time.deltaTime;
        if (back > recoil || recoil < 0.001f) { back = recoil; }
        recoil -= back;
        transform.Translate(new Vector3(back, 0, 0));
    }
}
