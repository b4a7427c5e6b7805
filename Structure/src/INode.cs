namespace Structure
{
    using System.Collections.Generic;

    /// <summary>General INode interface</summary>
    internal interface INode
    {
        /// <summary>Gets or sets the parents. </summary>
        List<BasicObject> Parents { get; set; }
    }
}
