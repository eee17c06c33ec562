// Working replacement for the NativeGallery plug-in, which saves images to the phone's gallery: it writes the image as a
// PNG file named `filename` in folder `album` of a gallery folder, Gallery in the working directory unless the setting
// NATIVE_GALLERY_DIR names another.
using System;
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public enum Permission { Denied, Granted, ShouldAsk }

    public static Permission SaveImageToGallery(Texture2D image, string album, string filename)
    {
        var folder = Path.Combine(Environment.GetEnvironmentVariable("NATIVE_GALLERY_DIR") ?? "Gallery", album);
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, filename), image.EncodeToPNG());
        return Permission.Granted;
    }
}
