/*
 * Shows a spinning marker prefab that hovers 0.2 units above a target and turns at spd degrees per
 * second around the vertical axis. It hides once a shot is taken and destroys itself when its
 * target is gone. create instantiates it and sets the target before Start runs.
 */
using UnityEngine;

public partial class GetPassRange : MonoBehaviour
{
     private GameObject target;
     public float spd = 100;

     private bool _hiding;



     /// <summary>
     /// Calling Update once here places the marker on its target before its first rendered frame.
     /// </summary>
     void Start()
     {
          show();

          Update();
     }

     public static GetPassRange create(GameObject target)
     {
          var prefab = Resources.Load<GameObject>("prefabs/GetPassRange");
          var go = GameObject.Instantiate(prefab);

          var res = go.GetComponent<GetPassRange>();
          res.target = target;
          return res;
     }

     void Update()
     {
          if (GameSession.instance.shooted)
          {
               hide();
          }

          // Checked after the shot test, so a destroyed target still ends the marker even while
          // hiding.
          if (target == null)
          {
               GameObject.Destroy(this.gameObject);
               return;
          }

          transform.position = target.transform.position + Vector3.up * 0.2f;
          transform.Rotate(new Vector3(0,spd * Time.deltaTime, 0));
     }
}
