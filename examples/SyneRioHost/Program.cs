// Does Tekla Structures' part for the SyneRio plug-in, and no more: a primary beam with beams beside
// it under one component in the model, the plug-in's dialog, then Run() with the values entered.
using System;
using System.Reflection;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Plugins;
using TeklaStructuresPlugins;

public static class Program
{
    [STAThread]
    public static void Main()
    {
        Component component = new Component();
        component.Insert();
        Beam primary = new Beam(new Point(0, 0, 0), new Point(6000, 0, 0)) { Class = "1", Name = "BEAM" };
        component.Add(primary);
        for (int x = 1000; x < 6000; x += 2000)
        {
            component.Add(new Beam(new Point(x, 0, 0), new Point(x, 4000, 0)) { Class = "2", Name = "JOIST" });
        }

        Assembly plugin = typeof(SyneRioPlugin).Assembly;
        string dialogName = typeof(SyneRioPlugin).GetCustomAttribute<PluginUserInterfaceAttribute>().Description;
        PluginFormBase dialog = (PluginFormBase)Activator.CreateInstance(plugin.GetType(dialogName));
        if (dialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }
        StructuresData data = new StructuresData();
        foreach (FieldInfo field in typeof(StructuresData).GetFields())
        {
            if (dialog.Values.ContainsKey(field.Name))
            {
                field.SetValue(data, dialog.Values[field.Name]);
            }
        }
        SyneRioPlugin syneRio = new SyneRioPlugin(data) { Primary = primary.Identifier };
        Console.WriteLine("Run returned " + syneRio.Run());
    }
}
