/*
 * Loads scenes and tells the player's movement scripts where to appear. Trigger doors set a named
 * spawn. Fight stores the player's scene, position and facing in static fields so GetBackFromFight
 * can hand them back. The F key switches between the Market and Fight scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public string sceneToGoTo;
    public int spawn;
    public bool flipX;
    private static string fightPreviousScene;
    private static Vector3 fightPreviousPos;
    private static bool fightPreviousflipX;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            // LoadScene finishes on the next frame, so the active name is still Market at the
            // second check, and one press never switches twice.
            if(SceneManager.GetActiveScene().name == "Market")
            {
                Fight();
            }
            if (SceneManager.GetActiveScene().name == "Fight")
            {
                Market();
            }
        }
    }

    public static void Market()
    {
        SceneManager.LoadScene("Market");
    }

    private static GameObject findPlayer()
    {
        // The top-down movement script is looked for first; null is returned when neither movement
        // script exists.
        var player = FindObjectOfType<MovementsVueDeDessus>();
        if (player != null)
        {
            return player.gameObject;
        }
        else
        {
            var movements = FindObjectOfType<Movements>();
            if (movements != null)
            {
                return movements.gameObject;
            }
            else
            {
                return null;
            }
        }
    }

    public static void Fight()
    {
        fightPreviousScene = SceneManager.GetActiveScene().name;
        GameObject player = findPlayer();
        // Needs a player object in the active scene; with none, findPlayer returns null and this
        // line throws.
        fightPreviousPos = player.transform.position;
        fightPreviousflipX = player.GetComponent<SpriteRenderer>().flipX;
        SceneManager.LoadScene("Fight");
    }

    public static void GetBackFromFight()
    {
        // Scene loading is deferred, so the statics set below are in place before the new scene's
        // player runs Start.
        SceneManager.LoadScene(fightPreviousScene);
        findPlayer();
        Movements.startingPos = fightPreviousPos;
        MovementsVueDeDessus.startingPos = fightPreviousPos;
        Movements.startingFlipX = fightPreviousflipX;
        MovementsVueDeDessus.startingFlipX = fightPreviousflipX;
    }

    public static void Grotte()
    {
        SceneManager.LoadScene("Grotte");
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            SceneManager.LoadScene(sceneToGoTo);
            // Doors address spawns by number, so spawn 2 targets the object named "Spawn 2". The
            // saved position is cleared so that a leftover fight position doesn't override the
            // spawn.
            Movements.startingSpawn = "Spawn " + spawn;
            MovementsVueDeDessus.startingSpawn = "Spawn " + spawn;
            Movements.startingPos = new Vector3();
            MovementsVueDeDessus.startingPos = new Vector3();
            Movements.startingFlipX = flipX;
            MovementsVueDeDessus.startingFlipX = flipX;
        }
    }
}
