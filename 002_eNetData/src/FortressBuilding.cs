/*
 * Sets up a placeable building on a fortress grid. Init adds a sphere collider sized by _size and
 * enables it. CreateBuildIngModel puts an instance of _modelPre under this object. The grid
 * methods record a coordinate and move the object onto that map tile, and SetPreGridPos keeps a
 * copy of the coordinate. AddCollider or Init must run before SetBuildMode, since only AddCollider
 * assigns sphere.
 */
using UnityEngine;

public class FortressBuilding : MonoBehaviour
{
    public Vector2 _gridPosion;
    public Vector2 _preGridPosition;
    public GameObject _buildingModel;
    public bool bClick;
    public GameObject _buildingEffect;
    public GameObject _modelPre;

    public int _size = 4;

    SphereCollider sphere;

    public void Init()
    {
        AddCollider();
        SetBuildMode(false, true); 
    }

    public void AddCollider()
    {
        // Only sizes 1 to 4 add a collider; any other size leaves sphere unset.
        switch(_size)
        {
            // Each case puts the center half the radius above the pivot, e.g. size 4 gives radius
            // 4.5 and center height 2.25.
            case 1:
                sphere = gameObject.AddComponent<SphereCollider>();
                sphere.center = new Vector3(0f, 0.6f, 0f);
                sphere.radius = 1.2f;
                break;

            case 2:
                sphere = gameObject.AddComponent<SphereCollider>();
                sphere.center = new Vector3(0f, 1.25f, 0f);
                sphere.radius = 2.5f;
                break;

            case 3:
                sphere = gameObject.AddComponent<SphereCollider>();
                sphere.center = new Vector3(0f, 1.75f, 0f);
                sphere.radius = 3.5f;
                break;

            case 4:
                sphere = gameObject.AddComponent<SphereCollider>();
                sphere.center = new Vector3(0f, 2.25f, 0f);
                sphere.radius = 4.5f;
                break;
        }
    }

    public void CreateBuildIngModel()
    {
        _buildingModel = Instantiate(_modelPre) as GameObject;
        _buildingModel.transform.parent = transform;
        // Zero local offset keeps the model on this object's pivot as it moves.
        _buildingModel.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    public void SetBuildMode(bool move, bool col)
    {
        sphere.enabled = col;
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    // 저장 그리드 포지션
    public void SetPreGridPos()
    {
        _preGridPosition = _gridPosion;
    }

    public void SetPositionToGrid(Vector2 gridPosition)
    {
        _gridPosion = gridPosition;
        // Coordinates are cast to int, so (2.7, 1.2) reads map[2][1] while _gridPosion keeps the
        // fractional value.
        transform.position = FortressManager.Instance.map[(int)gridPosition.x][(int)gridPosition.y].transform.position;
    }
    public void SetPositionToTile(FortressTile tile)
    {
        _gridPosion = tile.gridPosition;
        transform.position = FortressManager.Instance.map[(int)tile.gridPosition.x][(int)tile.gridPosition.y].transform.position;
    }
}
