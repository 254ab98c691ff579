/*
 * On every frame, moves the nickname label to the assigned unit's x and y with z set to 0; the
 * label does not move until SetUnit is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINickText : MonoBehaviour
{
    private BaseUnit Unit;

    public Text NickName;

    public void SetUnit(BaseUnit unit)
    {
        Unit = unit;
    }

    public void Update()
    {
        if(Unit != default)
        {
            NickName.transform.position = new Vector3(Unit.position.x, Unit.position.y, 0);
        }
    }
}
