using UnityEngine;

//confetti on the win screen, a new burst every time the results are in
public class Confetti : MonoBehaviour
{
    public GameObject confettiPrefab;               //the burst, named ConfettiPrefab

    public void TriggerIt()
    {
        // The burst goes beside this object, under the same parent (the rank graphic), where
        // WinScreen destroys every "ConfettiPrefab(Clone)" when it is left.
        GameObject confetti = Instantiate(confettiPrefab, transform.position, transform.rotation);
        confetti.transform.SetParent(transform.parent);
    }
}
