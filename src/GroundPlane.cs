/*
 * Keeps a 3×3 grid of large ground tiles under the player so the ground never runs out.
 * Instantiate lays the grid out once, centred on the origin. Each frame, check compares the
 * hovercraft's position with the borders of the centre tile. When the player crosses a border,
 * move shifts every tile one tile-width that way and newEdge shifts the borders by the same
 * amount, so the player is again over the centre tile.
 */
using UnityEngine;

public class GroundPlane : MyMonoBehaviour
{
    /// <summary>
    /// The tile size in world units, shared by the layout, the shifts and the starting borders.
    /// </summary>
    private static int width = 50000;
    private static int height = 50000;
    private static int arraySize = 3;
    public GameObject PlanePrefab;
    public GameObject[,] planes;
    //Just _slightly_ high to not clip with the other objects
    public float yAxis = -0.6566772f;

    //As -- Xmax, Xmin, Zmax, Zmin
    private int[] edges = new int[4] { (width / 2), -(width / 2), (width / 2), -(width / 2) };

    public override void StartMe()
    {
        Instantiate();
    }

    public override void UpdateMe()
    {
        check();
    }

    public override void RenderMe(float sizefactor)
    {
    }

    private void Instantiate()
    {
        planes = new GameObject[arraySize, arraySize];
        Vector3 startPosition = new Vector3(0, yAxis, 0);
        // Starting one tile-width below the origin on both axes puts the grid's tile centres at
        // -50000, 0 and 50000, so the middle tile sits over the origin.
        startPosition.x -= width;
        startPosition.z -= height;

        //Instantiates the planes and stores them in out array -- we can access the planes by their position in the array
        Vector3 workingVector3;
        for (int i = 0; i < arraySize; i++)
        {
            for (int j = 0; j < arraySize; j++)
            {
                workingVector3 = startPosition;
                workingVector3.x += width * j;
                // The first index is the row along z and the second is the column along x; move
                // keeps this layout because every tile shifts by the same amount.
                workingVector3.z += height * i;
                GameObject goToStore = (GameObject)Instantiate(PlanePrefab, workingVector3, Quaternion.identity);
                goToStore.transform.parent = gameObject.transform;
                planes[i, j] = goToStore;
            }
        }
    }

    private void check()
    {
        // This needs the Hovercraft singleton to exist. Each axis can move the grid by at most one
        // tile per frame, because each test runs once and the borders move after it.
        Vector3 playerPosition = Singleton<Hovercraft>.Instance.gameObject.transform.position;
        //check if user is on the "edges"
        if (playerPosition.x > edges[0])
        {
            move(0, 1);
            newEdge(0, 1);
        }
        if (playerPosition.x < edges[1])
        {
            move(0, -1);
            newEdge(0, -1);
        }
        if (playerPosition.z < edges[3])
        {
            move(-1 , 0);
            newEdge(-1, 0);
        }
        if (playerPosition.z > edges[2])
        {
            move(1, 0);
            newEdge(1, 0);
        }
    }

    /// <summary>
    /// The arguments are ordered (z, x). With xPos = 1, every tile's x grows by 50000, so a player
    /// at x = 25001 is again over the middle tile.
    /// </summary>
    private void move(int zPos, int xPos)
    {
        for (int z = 0; z < arraySize; z++)
        {
            for (int x = 0; x < arraySize; x++)
            {
                Vector3 temp = planes[z, x].transform.position;
                temp.x = temp.x + (xPos * width);
                temp.z = temp.z + (zPos * height);
                planes[z, x].transform.position = temp;
            }
        }

    }

    /// <summary>
    /// This must run together with move, so the borders stay the centre tile's borders. For
    /// example, after a +x shift, Xmax goes from 25000 to 75000 and Xmin from -25000 to 25000.
    /// </summary>
    private void newEdge(int zPos, int xPos)
    {
        edges[0] += width * xPos; //Xmax
        edges[1] += width * xPos; //Xmin
        edges[2] += height * zPos; //Zmax
        edges[3] += height * zPos; //Zmin
    }
}
