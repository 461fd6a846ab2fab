using UnityEngine;
using UnityEngine.UI;

public class Maingame : MonoBehaviour
{

    public static Maingame Instance;                                              //var pour Singleton

    [SerializeField] GameObject[] ref_Grouds_Prefabs;                      //Variable qui contient les reférence pour les prefabs de Grounds
    int nbr_grounds_ref => ref_Grouds_Prefabs.Length;               //retourne le nbr Grounds disponible
    GameObject[] lst_Grounds_On_stage;                                //Variable qui contient les Grounds que l'on vas afficher en jeux
    float Ground_size;                                           //obtient la taille de z de la route
    const int nbr_grounds_activ = 7;                                  //le nbr de Grounds que l'on veux affiver en meme temp
    public Image bar_health_red;
    public Image bar_health_green;
    public bool Player_loose => Ship_controler.vaisseau_health <= 0;
    public int Collide_dmg = 10;
    GameObject Vaisseau;

    void Start()
    {
        Vaisseau = GameObject.Find("Vaisseau");
        Ship_controler.vaisseau_health = 100;
        Debug.LogWarning("Game is start you have " + Ship_controler.vaisseau_health.ToString() +" HP");

        lst_Grounds_On_stage = new GameObject[nbr_grounds_activ];           //creation de la liste

        GameObject REF = ref_Grouds_Prefabs[0];
        foreach (GameObject g in ref_Grouds_Prefabs)
        {
            if (g.name == "Ground_Ref") { REF = g; }               // on recherche les prefabs de reference
        }

        // The first two pieces are always the reference prefab; if no prefab is named
        // "Ground_Ref", the first array entry is used instead.
        lst_Grounds_On_stage[0] = Instantiate(REF);                         //on mmet deux refs en premier
        lst_Grounds_On_stage[1] = Instantiate(REF);

        for (int N = 2; N < nbr_grounds_activ; N++)                         //on ajoute des random au reste
        {
            // The upper bound is exclusive, so every prefab index from 0 to nbr_grounds_ref - 1
            // can be picked.
            int rand = Random.Range(0, nbr_grounds_ref);
            lst_Grounds_On_stage[N] = Instantiate(ref_Grouds_Prefabs[rand]);
        }

        // Every piece is spaced by this one length, so all prefabs are assumed to share the road
        // depth of the first one.
        Ground_size = lst_Grounds_On_stage[0].GetComponentInChildren<Transform>().Find("road").localScale.z;      //on obtient la taille du prefab de reference
        // With a length of 10 and the ship at z = 0, the first piece is centred at 3.5, so its
        // back edge sits 1.5 behind the ship.
        float depart = (Vaisseau.transform.position.z + (Ground_size * .5f)) - 1.5f;                              //on place le premier ref devant le joueur

        foreach (GameObject g in lst_Grounds_On_stage)                                                      //on va placer chaque route a la suite de sa voisine
        {
            g.transform.position = new Vector3(0f, .2f, depart);
            depart += Ground_size;
        }

    }

    
    void Update()
    {
        for (int Index = nbr_grounds_activ - 1; Index >= 0; Index--)
        {
            GameObject Ground_Instance = lst_Grounds_On_stage[Index];

            // A piece is recycled only once its far edge is more than 3 units behind the ship.
            if (Ground_Instance.transform.position.z + Ground_size * .5f < Vaisseau.transform.position.z - 3f)      //on verrifie si la route est derriere nous pour la deplacer devant
            {
                float old_z = Ground_Instance.transform.position.z;
                Destroy(Ground_Instance);

                int index = Random.Range(0, nbr_grounds_ref);
                Ground_Instance = Instantiate(ref_Grouds_Prefabs[index]);
                // Moving forward by nbr_grounds_activ lengths keeps the pieces contiguous, because the
                // recycled piece was the rearmost of those laid end to end.
                Ground_Instance.transform.position = new Vector3(0f, .2f, old_z + Ground_size * nbr_grounds_activ);

                lst_Grounds_On_stage[Index] = Ground_Instance;
            }
        }

        float pourcentage = Ship_controler.vaisseau_health / 100f;
        // The green bar is drawn as a fraction of the red bar's width, so at 50 HP on a 200-wide
        // red bar it is 100 wide.
        bar_health_green.rectTransform.sizeDelta = new Vector2((bar_health_red.rectTransform.sizeDelta.x * pourcentage), bar_health_red.rectTransform.sizeDelta.y);
    }

    private void Awake()
    {

        if (Instance != null)
        {
            Debug.LogError("destroyed instance of maingame existing");
            Destroy(this.gameObject);
            return;
        }

        Instance = this;

    }

    private void OnDestroy()
    {
        if (Instance == this) { Instance = null; }
    }
}
