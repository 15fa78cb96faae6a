/*
 * Unity property attribute that carries one file name string.
 */
using UnityEngine;

public class BindFile: PropertyAttribute
{
    public readonly string FileName;

    public BindFile(string fileName)
    {
        FileName = fileName;
    }
}
