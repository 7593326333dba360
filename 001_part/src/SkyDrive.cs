/*
 * While the SkyDrive power-up is active, lays out a path of cells once, then slides this object
 * back each frame; otherwise it holds this object at the drone's z. OnEnable finds the managers by
 * object name and sets three lane x positions. The arkCellGenerated flag limits path laying to
 * once per activation.
 */
using UnityEngine;

[System.Serializable]
public partial class SkyDrive : MonoBehaviour
{
    private UiManager uiManager;
    private roadManager roadMgr;
    private obstacleManager obsManager;

    private bool arkCellGenerated = false;

    private float[] positions;
    private float ARK_CELL_SPACING = 10F;
    private int ARK_CELL_HEIGHT = 48;

    
    public virtual void OnEnable()
    {
        roadMgr = (roadManager)GameObject.Find("RoadManager").GetComponent("roadManager");
        uiManager = (UiManager)GameObject.Find("UIManager").GetComponent("UiManager");
        obsManager = (obstacleManager)GameObject.Find("ObstaclesManager").GetComponent("obstacleManager");
        // Lane x positions for indices 0 to 2.
        positions = new float[3];
        positions[0] = (-18f);
        positions[1] = 0f;
        positions[2] = 18f;
        float startZ = uiManager.drone.transform.position.z + 5f;
        Vector3 position = transform.position;
        float z;
        position.z = z = startZ;
        Vector3 newPosition;
        transform.position = newPosition = position;
    }

    public virtual void Update()
    {
        if(Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].IsActive)
        {
            if(!arkCellGenerated)
            {
                // Speed 2 and Duration 10 give 80 × 10 - 100 = 700, then 700 - 205 = 495 is passed
                // on, which skyCoin turns into 49 cells.
                float patchLength = roadMgr.speed * 40f;
                if(Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].IsActive)
                {
                    patchLength = (float) (patchLength * Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].Duration - 100);
                }
                
                this.skyCoin(patchLength - 205f);
                arkCellGenerated = true;
                // After skyCoin runs, the object jumps 200 units ahead of the drone and then
                // recedes by speed × 40 per second.
                float startZ = uiManager.drone.transform.position.z + 200f;
                Vector3 startPosition = transform.position;
                float startPositionZ;
                startPosition.z = startPositionZ = startZ;
                Vector3 newStartPosition;
                transform.position = newStartPosition = startPosition;
            }
            
            float movedZ = transform.position.z - Time.deltaTime * roadMgr.speed * 40f;
            Vector3 movedPosition = transform.position;
            float movedPositionZ;
            movedPosition.z = movedPositionZ = movedZ;
            Vector3 newMovedPosition;
            transform.position = newMovedPosition = movedPosition;
        }
        else
        {
            // While the power-up is off, this object tracks the drone's z, and clearing the flag
            // makes the next activation lay a new path.
            float droneZ = uiManager.drone.transform.position.z;
            Vector3 dronePosition = transform.position;
            float dronePositionZ;
            dronePosition.z = dronePositionZ = droneZ;
            Vector3 newDronePosition;
            transform.position = newDronePosition = dronePosition;
            arkCellGenerated = false;
        }
        
    }

    private void skyCoin(float patchLength)
    {
        SkyDrive cc = this;
        int lane = 1;
        // The starting lane follows the drone's x: exactly 0 gives index 1, positive gives 2 and
        // negative gives 0.
        if(uiManager.drone.transform.position.x != 0)
        {
            if(uiManager.drone.transform.position.x >= 0)
            {
                lane = 2;
            }
            else
            {
                lane = 0;
            }
            
        }
        
        // A patch shorter than 10, including any negative length, gives no cells.
        int cellCount = (int) Mathf.Floor(patchLength / cc.ARK_CELL_SPACING);
        float currentX = cc.positions[lane];
        float height = (float) cc.ARK_CELL_HEIGHT;
        for(int cell = 1; cell <= cellCount; cell++)
        {
            {
                cc.fillCoin(currentX, height, (float) cell * cc.ARK_CELL_SPACING, cell * 15);
                // Every fifth cell the lane steps one way at random, since Random.Range(0, 2)
                // gives 0 or 1. It is clamped to 0..2, so a step past an edge keeps the lane.
                if(cell > 0 && cell % 5 == 0)
                {
                    lane = (int) (lane + ((Random.Range(0, 2) != 0) ? -1 : 1));
                    if(lane < 0)
                    {
                        lane = 0;
                    }
                    else if(lane > 2)
                    {
                        lane = 2;
                    }
                    
                    int nextX = (int) cc.positions[lane];
                    // On a lane change, an extra call fills the midpoint: going from x 0 to 18 at
                    // cell 5 gives x 9 and 5 × 10 + 5 = 55.
                    if(nextX != currentX)
                    {
                        cc.fillCoin((nextX + currentX) / 2f, height, (float) cell * cc.ARK_CELL_SPACING + cc.ARK_CELL_SPACING / 2f, cell * 15);
                    }
                    
                    currentX = nextX;
                }
                
            }
        }
        
    }
}
