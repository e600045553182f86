using System;
using System.Reflection;

namespace App.Integrity
{
  internal class AssemblyKeyVerifier
  {
    internal static void VerifyPublicKeyToken()
    {
      bool isVerified = false;
      try
      {
        var expectedTokenText = StringResolver.GetString(5929);
        if (expectedTokenText != null)
        {
          if (expectedTokenText.Length > 0)
          {
            byte[] expectedToken = System.Convert.FromBase64String(expectedTokenText);
            if (expectedToken != null)
            {
              var assemblyName = new System.Reflection.AssemblyName(System.Reflection.Assembly.GetExecutingAssembly().FullName);
              var actualToken = assemblyName.GetPublicKeyToken();
              for (int i = 0; i < expectedToken.Length; i++)
              {
                if (expectedToken[i] != actualToken[i])
                {
                  throw new System.Exception();
                }
              }

              isVerified = true;
            }
          }
        }
      }
      catch
      {
      }

      if (!isVerified)
      {
        string message = StringResolver.GetString(5954) + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + StringResolver.GetString(6037);
        throw new System.Exception(message);
      }
    }
  }
}
