using UnityEngine;

// Pizza boy suspect on the "PizzaBoy" street net. Behaviour comes with its own issue.
public class PizzaBoyController : EnemiesController
{
}
