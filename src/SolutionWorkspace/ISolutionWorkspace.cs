using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DradaVia.VisualAssist.SolutionWorkspace
{
  public interface ISolutionWorkspace : IDisposable
  {
    void Init( IServiceProvider serviceProvider );

    /// <summary>
    /// requestId is echoed back in the result so a caller can match a completed load to its request
    /// and drop stale ones.
    /// </summary>
    Task<WorkspaceSource> GetWorkspaceProjectsAsync( int requestId, string workspaceFileOrPath, bool includeSourceFiles );
  }

  /// <summary>
  /// Info that project loading returns to us, this is ok to use off main thread, but do not use
  /// SolutionExplorer objects or IVs* objects off main thread.
  /// </summary>
  public struct WorkspaceSource
  {
    /// <summary>
    /// Copied from the requestId argument so the result can be matched to the call that produced
    /// it.
    /// </summary>
    public int            _requestId;
    public string         _workspaceFileOrPath;
    public List<ProjectSource> _projectSource;
    /// <summary>
    /// When set, the other fields may be incomplete, so check it before reading _projectSource.
    /// </summary>
    public bool            _failed;
  }

  public class ProjectSource
  {
  }
}
