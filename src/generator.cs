/*
 * Places copies of randomly picked prefabs from a list onto a grid with 20-unit spacing, up to a
 * set count. Start clamps the prefab index range, then runs a coroutine that sweeps the grid
 * repeatedly and tries cells, optionally at random. Each try instantiates an object and probes its
 * cell with upward raycasts, keeping it only when nothing is hit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class generator : MonoBehaviour
{
    [Space(5)]
    [Header("2.W jakim zakresie? Z listy obiektów. ---------------------------")]
    [Space(5)]
    public rangeValues selectRange; // wskaż jakie mają byc wstawione obiekty z listy
    [Header("3.Długość i głębokość siatki X/Z -------------------------------")]
    [Space(5)]
    public gridSize sizeOfGrid;
    [Header("1.Ile obiektów stworzyć? ---------------------------------------")]
    public int objectsToCreate = 10;
    [Header("4.Czy obiekty układać w sposób losowy? -------------------------------")]
    [Space(5)]
    public bool randomize = true; // czy ustawiac losowo?
    [Header("5.Lista obiektów do stworzenia ---------------------------------")]
    [Space(5)]
    public List<GameObject> objects = new List<GameObject>(); // lista gdzie beda dostepne obiekty
     List<GameObject> createdObjs = new List<GameObject>();

    void Start () {
		// Integer Random.Range excludes max, so clamping to objects.Count keeps every picked index
		// valid; min is not checked.
		if(selectRange.max>objects.Count){
                        selectRange.max = objects.Count;
    }
      StartCoroutine("create");
    }
    /// <summary>
    /// The only yield is the final yield break, so all placement finishes inside the StartCoroutine
    /// call in Start.
    /// </summary>
    IEnumerator create(){
    // Repeating the sweep lets later passes fill cells skipped by the random chance, until the
    // created count is reached.
    for(int j = 0;j<objectsToCreate;j++)
    {
        for(int x = 0;x<sizeOfGrid.x;x++){
        for(int z = 0;z<sizeOfGrid.z;z++){
            if(createdObjs.Count<objectsToCreate){
            if(randomize){ 

                
              
                    // Range(0,5) returns 0 to 4, so a cell is tried about one time in five.
                    if(Random.Range(0,5)==1){ //z malą szansą utwórz obiekt
                         createObj(x,z);
                    }
               
            }else{
                      createObj(x,z);
            }
            
            }else{
                // Leaves only the z loop; later cells in the other loops land here too.
                break;
            }
        }
        }
       
        }

        yield break;

    }

    void createObj(int p, int q ){
        GameObject xProxy = Instantiate(objects[Random.Range(selectRange.min,selectRange.max)], Vector3.zero, Quaternion.identity); 
        xProxy.transform.position = new Vector3(p*20, 0, q *20);
        // Child 0 is disabled during the probe so colliders on it are not hit, and it is
        // re-enabled only on success.
        xProxy.transform.GetChild(0).gameObject.SetActive(false);
        if(checkArea(xProxy)){
            createdObjs.Add(xProxy);
        xProxy.transform.GetChild(0).gameObject.SetActive(true);
        }else {
         Destroy(xProxy);
        }


        
        
    }

    bool checkArea (GameObject xProxy){
      // Rays start one unit below the object at x offsets -10, 0, 10 and z offsets -10, 0, 10,
      // reaching 10 units up; at (40,0,60) they span x 30 to 50, z 50 to 70. Any hit rejects the
      // cell.
      for(int j=-10;j<20;j+=10){
          RaycastHit hit;
          Physics.Raycast( new Vector3(xProxy.transform.position.x+j, xProxy.transform.position.y -1 , xProxy.transform.position.z), xProxy.transform.up, out hit, 10);
          Debug.DrawRay( new Vector3(xProxy.transform.position.x+j, xProxy.transform.position.y -1, xProxy.transform.position.z), xProxy.transform.up * 10, Color.green, 1f);
              if(hit.collider!=null) {
                    return false;
              }

 for(int k=-10;k<20;k+=10){
          Physics.Raycast( new Vector3(xProxy.transform.position.x+j, xProxy.transform.position.y -1 , xProxy.transform.position.z+k), xProxy.transform.up, out hit, 10);
          Debug.DrawRay( new Vector3(xProxy.transform.position.x+j, xProxy.transform.position.y -1, xProxy.transform.position.z+k), xProxy.transform.up * 10, Color.green, 1f);
              if(hit.collider!=null) {
                    return false;
              }
      }
        }
       return true;
    }

 // created classes to Inspector
    [System.Serializable]
     public class rangeValues {
         public int min;
         public int max = 5;
         }
    [System.Serializable]
     public class gridSize {
         public int x = 10;
         public int z= 10;
         }
}
