/*
 * Gives a boss eye health that scales with the boss number. Bullets by name prefix cost it 20, 50
 * or 10. At zero it notifies the parent BossController, leaves AllObjects and destroys itself, and
 * BossController then sees the reference as null. It can only be hit while BossController has its
 * collider enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class bossEye : MonoBehaviour
{
    public float health = 60f;
    int gameManagerScore;
    public bool isDead;

	// Use this for initialization
	void Start ()
    {
        isDead = false;
        // Health starts at 80 and gains 10 per boss number, capped at 120. For example, bossNum 2
        // gives 100, and bossNum 4 or more gives 120 because the loop breaks on reaching the cap.
        if (MonsterSpawner.monsterSpawner.bossNum == 0)
        {
            health = 80;
        }
        else
        {
            health = 80;
            for (int i = 0; i < MonsterSpawner.monsterSpawner.bossNum; i++)
            {
                if (health < 120)
                {
                    health += 10;
                }
                else
                {
                    break;
                }
            }
        }
        GameManager.AllObjects.Add(this.gameObject);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "bullet")
        {
            if (col.name.StartsWith("BattlefrostArrow"))
            {
                AudioManager.audioManager.PlaySound("frostHitSound");
                health -= 20;
            }
            else if(col.name.StartsWith("BattleSuperArrow"))
            {
                AudioManager.audioManager.PlaySound("burning");
                health -= 50;
            }
            else
            {
                AudioManager.audioManager.PlaySound("hitSound");
                health -= 10;
            }
            AudioManager.audioManager.PlaySound("bossEyeHit");
            if (health <= 0)
            {
                isDead = true;
                // The eye must be a child of the object holding BossController, or this call
                // fails.
                transform.parent.GetComponent<BossController>().PlayEyeSound();
                GameManager.AllObjects.Remove(this.gameObject);
                Object.Destroy(this.gameObject);
            }
        }
    }
}
