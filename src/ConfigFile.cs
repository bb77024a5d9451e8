/*
 * Saves and loads the player name and colour settings in one binary file under persistentDataPath.
 * The file holds the name string, a float trail length, then six colours of four bytes each in the
 * order ball, background, paddle, point, shadow, trail. Writers and readers must keep this order.
 * Loading applies values through ColorsScreen's setters, and a missing file is first created with
 * defaults.
 */
using UnityEngine;
using System.IO;

public class ConfigFile
{
    public static string filePath = Application.persistentDataPath + "/cfg";

    public static void WriteConfig()
    {
        try
        {
            // Any exception is swallowed, so a failed save is silent to the caller.
            var stream = File.Create(filePath);
            var writer = new BinaryWriter(stream);
            writer.Write(GameLogic.i.playerName);
            WriteAllColors(writer);
            stream.Close();
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Colours are stored as Color32 bytes and round to steps of 1/255: 0.251 saves as 64 and loads
    /// back as about 0.251.
    /// </summary>
    public static void WriteColor(BinaryWriter writer, Color32 color)
    {
        writer.Write(color.r);
        writer.Write(color.g);
        writer.Write(color.b);
        writer.Write(color.a);
    }

    public static Color ReadColor(BinaryReader reader)
    {
        return new Color32(r: reader.ReadByte(), g: reader.ReadByte(), b: reader.ReadByte(), a: reader.ReadByte());
    }

    public static void WriteDefaultColors(BinaryWriter writer)
    {
        writer.Write(1f);
        WriteColor(writer, Color.cyan);
        WriteColor(writer, new Color(0f, 0.251f, 0.300f, 1f));
        WriteColor(writer, Color.green);
        WriteColor(writer, Color.magenta);
        WriteColor(writer, Color.black);
        WriteColor(writer, Color.cyan);
    }

    public static void WriteAllColors(BinaryWriter writer)
    {
        writer.Write(GameLogic.i.colorsScreen.GetTrailLength());
        WriteColor(writer, GameLogic.i.colorsScreen.GetColorBall());
        WriteColor(writer, GameLogic.i.colorsScreen.GetColorBG());
        WriteColor(writer, GameLogic.i.colorsScreen.GetColorPaddle());
        WriteColor(writer, GameLogic.i.colorsScreen.GetColorPoint());
        WriteColor(writer, GameLogic.i.colorsScreen.GetColorShadow());
        WriteColor(writer, GameLogic.i.colorsScreen.GetColorTrail());
    }

    public static void ReadAllColors(BinaryReader reader)
    {
        GameLogic.i.colorsScreen.SetTrailLength(reader.ReadSingle());
        GameLogic.i.colorsScreen.SetColorBall(ReadColor(reader));
        GameLogic.i.colorsScreen.SetColorBG(ReadColor(reader));
        GameLogic.i.colorsScreen.SetColorPaddle(ReadColor(reader));
        GameLogic.i.colorsScreen.SetColorPoint(ReadColor(reader));
        GameLogic.i.colorsScreen.SetColorShadow(ReadColor(reader));
        GameLogic.i.colorsScreen.SetColorTrail(ReadColor(reader));
    }

    public static void ReadConfig()
    {
        Stream stream = null;
        try
        {
            if (!File.Exists(filePath))
            {
                stream = File.Create(filePath);
                BinaryWriter writer = new BinaryWriter(stream);
                // A single zero byte is the length prefix that ReadString reads as a zero-length
                // name.
                writer.Write((byte)0);
                WriteDefaultColors(writer);
                stream.Close();
                // Reads back the file just written, so the defaults also go through the setters.
                ReadConfig();
            }
            else
            {
                stream = File.OpenRead(filePath);
                var reader = new BinaryReader(stream);
                GameLogic.i.playerName = reader.ReadString();
                ReadAllColors(reader);
                stream.Close();
            }
        }
        catch (System.IO.EndOfStreamException)
        {
            // A file shorter than the layout ends up here: fields read before the end are already
            // applied, and the file is rewritten with the current values.
            stream.Close();
            WriteConfig();
        }
    }
}
