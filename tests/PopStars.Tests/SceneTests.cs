/*
 * Loads demo scenes by name with Start and checks what each one does: a spline mover reaches its
 * end point, key presses are logged with the object's name, and a grid of stars gathers at the
 * centre and then returns to its slots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class SceneTests : GameTest
    {
        [Fact]
        public void SplineTestMovesTheObjectThroughTheControlsToTheEnd()
        {
            Start("SplineTest");
            UnityEngine.Engine.Run(3f);
            Assert.True(Vector3.Distance(Find("Mover").transform.position, Find("End").transform.position) < 0.01f);
        }

        [Fact]
        public void KeyboardTestLogsEachKeyWithTheObjectName()
        {
            // Console.Error is swapped for a StringWriter to catch the log, then put back in
            // finally, even when Start or Key throws.
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                Start("KeyboardTest");
                Key(KeyCode.A);
                Key(KeyCode.Space);
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("key: A, object: KeyboardTest", log.ToString());
            Assert.Contains("key: Space, object: KeyboardTest", log.ToString());
        }

        [Fact]
        public void StarEaseTestGathersAGridOfColouredStarsAtTheCenterAndSendsThemBack()
        {
            Start("StarEaseTest");
            UnityEngine.Engine.Run(0.5f);
            Transform root = Find("UI Root").transform;
            Vector3 center = Find("UI Root/Center").transform.position;
            List<Transform> stars = new List<Transform>();
            HashSet<string> colours = new HashSet<string>();
            // Children are enumerated in order, so stars[i] is the i-th star placed, which the
            // slot check below relies on.
            foreach (Transform child in root)
            {
                if (child.name == "board_nine_star(Clone)")
                {
                    stars.Add(child);
                    colours.Add(child.GetComponent<UISprite>().spriteName);
                    Assert.True(Vector3.Distance(child.position, center) < 0.05f);
                }
            }
            Assert.Equal(100, stars.Count);
            Assert.Equal(new HashSet<string> { "star_red", "star_yellow", "star_blue", "star_green", "star_violet" }, colours);

            // The ease turns back at 2 s and removes itself on the star's own slot, 50 units apart.
            UnityEngine.Engine.Run(2f);
            Vector3 first = Find("UI Root/StarPos").transform.localPosition;
            for (int i = 0; i < stars.Count; i++)
            {
                // Slots run 10 to a row, 50 units apart, right and then down from StarPos in the
                // root's local space. Star 23 goes to column 3, row 2, offset (150, −100, 0), and
                // TransformPoint turns that into world space.
                Vector3 slot = root.TransformPoint(first + new Vector3(i % 10 * 50, -(i / 10) * 50, 0));
                Assert.True(Vector3.Distance(stars[i].position, slot) < 0.05f, "star " + i);
                Assert.Null(stars[i].GetComponent<RealignEaseEffect>());
            }
        }
    }
}
