using System;

namespace App {
  class AssemblyInfoAttribute : Attribute {
    /// <summary>
    /// The argument is ignored and nothing is stored, so the attribute only marks the assembly.
    /// </summary>
    public AssemblyInfoAttribute(string str)
    {
    }
  }
}
