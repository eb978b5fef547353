using UnityEngine;

/*
 * A projectile fired by Combat.shoot; it carries its shooter's team and colour.
 */
public class Proj : MonoBehaviour
{
    public int team;        //Team of the shooter
    public Color teamColor; //Color of the shooter

    /*
     * Readies the projectile before any force is applied: it starts at rest.
     */
    public void init()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    /*
     * Takes on the shooter's team and color.
     */
    public void changeTeam(Combat combat_)
    {
        team = combat_.team;
        teamColor = combat_.getColor();
    }
}
