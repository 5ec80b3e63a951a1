// Stand-in for the host's framework: namespaces that the add-on imports and of which it uses
// nothing; a marker class makes each exist.

namespace Fensanix.Foundation.Data.Database
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Database.Providers
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Entities
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Exceptions
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Exceptions.ConnectionExceptions
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Exceptions.NumberingExceptions
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Exceptions.SapIntercommunicationExceptions
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Providers.Generics
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Utilities.Synchronization
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Exceptions
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Foundation.Utilities
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Columns
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Values
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Lists
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Sbo.Logex.Data.Exceptions
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Sbo.Logex.Data.Extensions
{
    internal class NamespaceMarker
    {
    }
}

namespace Fensanix.Sbo.Logex.Data.Providers.Generics
{
    internal class NamespaceMarker
    {
    }
}
