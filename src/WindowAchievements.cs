/*
 * A window that holds a list of achievements, empty until filled.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.CoreUI.Windows;

public class WindowAchievements : Window
{
    public List<Achievement> Achievements = new List<Achievement>();
}
