/*
 * Takes a fixed Damage from My_Health each time Get_Damage is called. When health reaches zero or
 * less, it spawns a copy of Dead_Dear here, adds a kill to GameController, rewrites the "killed /
 * level+1" counter text and destroys itself.
 */
using UnityEngine;



public class Ai_Damaged : MonoBehaviour {

	public bool Im_Hit;

	public float Damage;

	public float My_Health;

	public GameObject  Dead_Dear;
    //受伤
    public void Get_Damage()

	{
        print(" 1");

		Im_Hit = true;

		if(My_Health > 0)

			{  
                                 print(" 2");

			My_Health -= Damage;

					if(My_Health <= 0)

						{
                            print(" 3");

						Dead_Dear.SetActive(true);

                        Instantiate(Dead_Dear,transform.position, Quaternion.identity);



                        int enemyvalue = GameController._instance.levelselected + 1;

                            GameController._instance.Enemieskilled++;

                            GameController._instance.Enemytextfield.text = GameController._instance.Enemieskilled + " / " + enemyvalue;

					   		Destroy(gameObject);



						}



			}



	}



	// Update is called once per frame

	void Update () {



	}

}
