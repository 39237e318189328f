/*
 * A trigger volume that advances the boss fight. Each time the player enters, it calls the next
 * stage method on the boss and moves on, and Stage6 repeats once reached. Because the stage is
 * static, every instance shares one progression.
 */
using UnityEngine;

public class TriggerBoss : MonoBehaviour
{
    public BigBadRobot boss;

    public enum Stage
    {
        Stage1,
        Stage2,
        Stage3,
        Stage4,
        Stage5,
        Stage6
    }

    /// <summary>
    /// Static, so any instance's trigger advances the same sequence, and each instance's Start
    /// resets it to Stage1.
    /// </summary>
    private static Stage stage;

    void Start()
    {
        stage = Stage.Stage1;
    }

    void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            switch(stage)
            {
                case Stage.Stage1:
                    boss.SetStage();
                    stage = Stage.Stage2;
                    break;
                case Stage.Stage2:
                    boss.SetStage2();
                    stage = Stage.Stage3;
                    break;
                case Stage.Stage3:
                    boss.SetStage3();
                    stage = Stage.Stage4;
                    break;
                case Stage.Stage4:
                    boss.SetStage4();
                    stage = Stage.Stage5;
                    break;
                case Stage.Stage5:
                    boss.SetStage5();
                    stage = Stage.Stage6;
                    break;
                // The stage stays at Stage6 here, and SetStage6's own flag makes later entries do
                // nothing.
                case Stage.Stage6:
                    boss.SetStage6();
                    break;
            }
        }
    }
}
