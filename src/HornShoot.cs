using UnityEngine;

//party horn on the win screen, blows its streamers when the results are in
public class HornShoot : MonoBehaviour
{
    public void TriggerIt()
    {
        GetComponent<ParticleSystem>().Play();
    }
}
