/*
 * Loops four groups of cars along their local z axis. CarsPos and CarsPos2 move toward negative z,
 * the opposing groups move toward positive z, and a car passing ±55 reappears at the other end.
 * Only the first group looks ahead and slows down.
 */
using UnityEngine;
using UnityEngine.UI;
using ModTool.Interface;

public class CrossRoadCars : ModBehaviour
{

    public Transform[] CarsPos;
    public Transform[] CarsPos2;

    public Transform[] OpposingCarsPos;
    public Transform[] OpposingCarsPos2;

    public float CarSpeed;
    public float CarSpeed2;

    public float CarSpeed3;
    public float CarSpeed4;

    private float TempSpeed1;


    void Update()
    {
        if (CarsPos.Length > 0)
        {
            foreach (Transform Car in CarsPos)
            {
                RaycastHit rch1;
                // Casts 10 units along the car's forward from 1 unit above its origin. Any hit
                // sets target speed 1, otherwise the target is 10.
                if (Physics.Raycast(new Vector3(Car.position.x, Car.position.y + 1, Car.position.z), Car.forward, out rch1, 10))
                {
                    TempSpeed1 = 1f;
                }
                else
                {
                    TempSpeed1 = 10f;
                }

                // CarSpeed is shared by the whole group and eased once per car. A hit ahead of one
                // car therefore also slows the cars after it in this loop, at up to 50 units per
                // second for each car.
                CarSpeed = Mathf.MoveTowards(CarSpeed, TempSpeed1, Time.deltaTime * 50f);

                Vector3 MoveCar = Car.localPosition;
                MoveCar.z -= Time.deltaTime * CarSpeed;
                // Wraps without keeping the overshoot, so z = -55.3 becomes exactly 55.
                if (MoveCar.z < -55)
                {
                    MoveCar.z = 55;
                }
                Car.localPosition = MoveCar;
            }
        }

        if (CarsPos2.Length > 0)
        {
            foreach (Transform Car in CarsPos2)
            {
                Vector3 MoveCar = Car.localPosition;
                MoveCar.z -= Time.deltaTime * CarSpeed2;
                if (MoveCar.z < -55)
                {
                    MoveCar.z = 55;
                }
                Car.localPosition = MoveCar;
            }
        }

        if (OpposingCarsPos.Length > 0)
        {
            foreach (Transform Car in OpposingCarsPos)
            {
                Vector3 MoveCar = Car.localPosition;
                MoveCar.z += Time.deltaTime * CarSpeed3;
                if (MoveCar.z > 55)
                {
                    MoveCar.z = -55;
                }
                Car.localPosition = MoveCar;
            }
        }
        if (OpposingCarsPos2.Length > 0)
        {
            foreach (Transform Car in OpposingCarsPos2)
            {
                Vector3 MoveCar = Car.localPosition;
                MoveCar.z += Time.deltaTime * CarSpeed4;
                if (MoveCar.z > 55)
                {
                    MoveCar.z = -55;
                }
                Car.localPosition = MoveCar;
            }
        }
    }
}
