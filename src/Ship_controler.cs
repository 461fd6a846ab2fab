/*
 * Moves the ship each frame: horizontal input shifts x inside ±9, holding the up arrow lets
 * vertical input raise y between 0.2 and 2, otherwise the ship sinks, and forward speed along z
 * ramps up. Health is a static int shared with Maingame, which sets it to 100 and reads it through
 * Player_loose, while trigger hits here subtract Maingame.Instance.Collide_dmg. Once health
 * reaches zero, just_die is set and the next Update runs a single death step that dims and hides
 * the flames and hands the ship to physics with gravity.
 */
using UnityEngine;

public class Ship_controler : MonoBehaviour
{
    //var genral du bateau
    private float mouve_speed_MAX = 40f;
    private float mouve_speed_encrise = 30f;
    /// <summary>
    /// Static, so every ship instance shares one value, and Maingame sets it in its own Start.
    /// </summary>
    public static int vaisseau_health;
    float current_speed;

    //var pour les mouvements
    float speed_Horizontal = 20f;
    float speed_Vertical = 10f;
    const float MAX_VERTICAL = 2f;
    const float MIN_VERTICAL = .2f;
    const float MIN_MAX_Horizontal = 9f;

    //var pour les flame
    [SerializeField] ParticleSystem engine_flame_1;
    [SerializeField] ParticleSystem engine_flame_2;
    bool accelerate_is_toMax = false;
    bool vasseau_die => vaisseau_health <= 0;
    bool just_die;
    bool Game_over;

    void Start()
    {
        // Starts at the lowest allowed height, so sinking immediately reverts to 0.2 until the
        // player climbs.
        this.transform.position = new Vector3(0f, MIN_VERTICAL, 0f);

        //interface de la method de def de particule
        if (engine_flame_1 == null)
        {
            engine_flame_1 = GameObject.Find("flame1").GetComponent<ParticleSystem>();
        }
        
        if (engine_flame_2 == null)
        {
            engine_flame_2 = GameObject.Find("flame2").GetComponent<ParticleSystem>();
        }

        current_speed = 0f;
        accelerate_is_toMax = false;
        just_die = false;
        Game_over = false;
        Set_flame_visible(true);

    }

    void Update()
    {
        Vector3 Boat_possition = this.transform.position;           //copie de la position du joueur

        if (!Maingame.Instance.Player_loose)
        {
            //mouvement horizontal //

            float MouveH = Input.GetAxis("Horizontal");
            Boat_possition.x += MouveH * speed_Horizontal * Time.deltaTime;

            // Out-of-range moves are undone rather than clamped: at x 8.9, a step of +0.3 gives
            // 9.2, so x stays at 8.9.
            if (Boat_possition.x >= MIN_MAX_Horizontal || Boat_possition.x <= -MIN_MAX_Horizontal)             //Verification des Min Max avant d'appliquer le movement
            {
                Boat_possition.x = this.transform.position.x;
            }

            //mouvement Vertical //

            float MouveV = Input.GetAxis("Vertical");
            if (Input.GetKey(KeyCode.UpArrow))                                                   //verification du boost
            {
                Boat_possition.y += MouveV * speed_Vertical * Time.deltaTime;

                // At y 0.2, pressing down while holding up gives y below 0.2, which reverts to the
                // previous height.
                if (Boat_possition.y >= MAX_VERTICAL || Boat_possition.y <= MIN_VERTICAL)         //Verification des Min Max avant d'appliquer le movement
                {
                    Boat_possition.y = this.transform.position.y;
                }
            }
            else
            {
                // Without the up arrow the ship sinks at 10 units per second whatever the vertical
                // axis says.
                Boat_possition.y -= speed_Vertical * Time.deltaTime;

                if (Boat_possition.y >= MAX_VERTICAL || Boat_possition.y <= MIN_VERTICAL)         //Verification des Min Max avant d'appliquer le movement
                {
                    Boat_possition.y = this.transform.position.y;
                }
            }

            // Acceleration //

            current_speed += mouve_speed_encrise * Time.deltaTime;
            // Gaining 30 per second from 0, the speed reaches the cap of 40 after about 1.33
            // seconds.
            if (current_speed > mouve_speed_MAX)                            //Verification des Min Max avant d'appliquer le movement
            {
                current_speed = mouve_speed_MAX;
            }

            Boat_possition.z += current_speed * Time.deltaTime;


            accelerate_is_toMax = Change_flame(engine_flame_1, false);
            Change_flame(engine_flame_2, false);

        }
        // Movement is skipped once Player_loose is true, and setting Game_over at the end makes
        // this branch run in exactly one frame.
        if (just_die && !Game_over)
        {
            Debug.LogWarning("annimation loose");
            current_speed -= mouve_speed_encrise * Time.deltaTime;
            if (current_speed < 0f)
            {
                current_speed = 0f;
            }
            Boat_possition.z += current_speed * Time.deltaTime;


            accelerate_is_toMax = Change_flame(engine_flame_1, true);
            Change_flame(engine_flame_2, true);

            Set_flame_visible(false);
            // A solid collider and a non-kinematic rigidbody with gravity let physics drop the
            // ship from here on.
            this.GetComponent<BoxCollider>().isTrigger = false;
            this.GetComponent<Rigidbody>().isKinematic = false;
            this.GetComponent<Rigidbody>().useGravity = true;
                        
            Game_over = true;
        }


        this.transform.position = Boat_possition;

        //Verification des Min Max avant d'appliquer le movement
        if (this.transform.position.x <= -MIN_MAX_Horizontal)
        {
            // Resets x to the centre rather than to the bound.
            this.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
        }

    }

    /// <summary>
    /// pAccelerate false gives flames with speed 5 and size 1.5 and returns true; true gives speed
    /// 1 and size 1 and returns false.
    /// </summary>
    bool Change_flame(ParticleSystem particle, bool pAccelerate)
    {
        bool accelerate_is_toMax = false;

        if (!pAccelerate)
        {
            accelerate_is_toMax = true;

            var main = particle.main;
            main.startSpeed = 5f;
            main.startSize = 1.5f;

        }
        else
        {
            accelerate_is_toMax = false;

            var main = particle.main;
            main.startSpeed = 1f;
            main.startSize = 1f;
        }

        return accelerate_is_toMax;
    }

    void Set_flame_visible(bool pIs_Visible)
    {
        engine_flame_1.gameObject.SetActive(pIs_Visible);
        engine_flame_2.gameObject.SetActive(pIs_Visible);
    }

    private void OnTriggerEnter(Collider other)
    {
        // With damage 30, health goes 100, 70, 40, 10, -20 and then stops changing, because only
        // positive health is reduced.
        if (vaisseau_health > 0)
        {
            vaisseau_health -= Maingame.Instance.Collide_dmg;
            Debug.LogWarning("Collision !! you loose " + Maingame.Instance.Collide_dmg.ToString() +" HP, reste " + vaisseau_health.ToString() +" HP");
        }
        

        // just_die makes the death log and state change happen only on the first lethal hit.
        if (vasseau_die && !just_die)
        {
            just_die = true;
            Debug.LogError("YOU LOOSE BRO !!");
        }

    }
}
