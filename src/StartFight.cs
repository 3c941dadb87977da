using UnityEngine;
using UnityEngine.SceneManagement;

public class StartFight : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void LoadFightScene()
    {
        Cursor.foe = Foe.foes[transform.parent.name];
        SceneChanger.Fight();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Movements>() != null || collision.gameObject.GetComponent<MovementsVueDeDessus>() != null)
        {
            if(Input.GetKey(Controls.validate))
                LoadFightScene();
        }
    }

}
