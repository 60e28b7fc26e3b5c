/*
 * Keeps its game object only on weekends or on one fixed calendar day, judged by the device's
 * local date at start. On any other day the object is deactivated and destroyed.
 */
using UnityEngine;
using System;
public class EventDay : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        var today = DateTime.Today;

        Console.WriteLine($"{today.ToString("dddd")}     {today.DayOfYear}     {today.Month}     {today.Day}");
        Debug.Log(today.ToString("dddd") + "     " + today.DayOfYear + "     " + today.Month + "     " + today.Day);
        if (today.DayOfWeek == DayOfWeek.Saturday || today.DayOfWeek == DayOfWeek.Sunday)
        {
            gameObject.SetActive(true);
        }
        else if(today.Month == 11 && today.Day == 1)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
