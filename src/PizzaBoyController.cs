using UnityEngine;

// Pizza boy suspect: spawned on the "PizzaBoy" street net, it drives that net as any suspect drives the streets.
public class PizzaBoyController : EnemiesController
{
}
