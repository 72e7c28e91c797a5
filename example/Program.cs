using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Reads lines of "<frames> [KeyCode ...]", holds those keys for that many frames, then prints
// what is on screen.
Level.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    Level.Play(int.Parse(words[0]), words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
    Console.WriteLine($"t={Time.time:F2}");
    foreach (GameObject shown in UnityEngine.Object.FindObjectsOfType<GameObject>())
    {
        Text text = shown.GetComponent<Text>();
        Slider slider = shown.GetComponent<Slider>();
        LineRenderer beam = shown.GetComponent<LineRenderer>();
        Animator animator = shown.GetComponent<Animator>();
        Console.WriteLine($"{shown.name} {(Vector2)shown.transform.position}"
            + (text ? $" text=\"{text.text}\"" : "")
            + (slider ? $" value={slider.value:F2}" : "")
            + (beam ? (beam.enabled ? $" beam on to {(Vector2)beam.GetPosition(1)}" : " beam off") : "")
            + (animator ? $" speed={animator.GetFloat("speed"):F2}" : ""));
    }
}
