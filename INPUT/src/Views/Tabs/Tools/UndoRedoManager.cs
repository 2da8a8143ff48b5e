/*
 * Merges rich text editor edits and diagram changes into one pair of undo and redo stacks, so a
 * single Undo or Redo reverts whichever change came last. Document edits arrive through
 * EditorContentChanged, which compares the editor's history with the last snapshot. Diagram
 * commands arrive through DiagramContentChanged. Undo and Redo move the top entry between the
 * stacks and then apply it to the diagram, the shape or the editor. Every push and pop raises
 * StackPointsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Documents.Model;
using INPUT.Lib.Extensions;

namespace INPUT.Views.Tabs.Tools
{
    public sealed class UndoRedoManager
    {
        RadRichTextBox Editor { get; }
        RadDiagram Diagram { get; }
        /// <summary>
        /// Set by Redo just before a document redo and cleared when the next EditorContentChanged
        /// call ends, so the replayed edit is not pushed twice.
        /// </summary>
        public bool IsRedoExecuting { get; set; }
        public bool IsUndoExecuting { get; set; }
        /// <summary>
        /// Snapshot of the editor's own undo list at the last call; entries newer than its first one
        /// are the new document edits that arrived.
        /// </summary>
        List<MultipleUndoPoint> _PreviousUndoPoints = new List<MultipleUndoPoint>();
        readonly Stack<MultipleUndoPointEx> _DocumentUndoPoints = new Stack<MultipleUndoPointEx>();
        readonly Stack<MultipleUndoPointEx> _DocumentRedoPoints = new Stack<MultipleUndoPointEx>();

        public UndoRedoManager(RadRichTextBox editor, RadDiagram diagram)
        {
            Editor = editor;
            Diagram = diagram;
        }

        public event EventHandler StackPointsChanged;

        void OnStackPointsChanged()
        {
            if (this.StackPointsChanged == null) return;
            this.StackPointsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Example on the first call, with history c3, c2, c1 (newest first): the snapshot is
        /// seeded with c2, c1, and IndexOf(c2) gives 1, so only c3 is pushed. If the snapshot's
        /// first entry has left the window, IndexOf gives -1 and nothing is pushed.
        /// </summary>
        public void EditorContentChanged()
        {
            try
            {
                // Up to 1000 of the editor's most recent undo commands; new entries are found
                // within this window.
                var history = this.Editor.Document.History.GetLastUndoCommands(1000);

                // This bit computes the new entries since the last time this was invoked and adds them to the undo history.
                // We need to ensure we don't add them if we are currently invoking this from a Redo action as it could cause
                // the history to grow when moving backwards and forwards
                if (!this.IsRedoExecuting)
                {
                    // With no snapshot yet, every entry except the newest is treated as already
                    // known.
                    if (this._PreviousUndoPoints.Count == 0 && history.Count >= 1)
                    {
                        var newNumEdits = history.Skip(1);
                        this._PreviousUndoPoints.AddRange(newNumEdits);
                    }

                    var newCount = this._PreviousUndoPoints.Count == 0 ? history.Count : history.IndexOf(this._PreviousUndoPoints[0]);
                    if (newCount > 0)
                    {
                        // This branch runs only when no redo is executing, so pushing new edits
                        // here also clears the redo stack.
                        history.Take(newCount)
                            .ForEach(x => { this.PushUndoPoint(new MultipleUndoPointEx(x, UndoItemType.Document), !this.IsRedoExecuting); });
                    }
                }

                // The snapshot is replaced even during a redo, so the replayed edit is not seen as
                // new on the next call.
                this._PreviousUndoPoints = history;
            }
            finally
            {
                IsRedoExecuting = false;
            }
        }

        public void Undo()
        {
            if (!_DocumentUndoPoints.Any()) return;
            IsUndoExecuting = true;
            
            // The entry moves to the redo stack before it is applied.
            var undoItem = PopUndoPoint();
            PushRedoPoint(undoItem);

            if (undoItem.UndoItemType == UndoItemType.Diagram)
            {
                // The diagram's own undo service reverts its latest command.
                Diagram.UndoRedoService.Undo(null);
                return;
            }
            
            // The detached shape's Tag holds the live shape's Id, and its content, size and
            // position are the values to restore.
            if (undoItem.UndoItemType == UndoItemType.ImageEdit && undoItem.UndoItem is RadDiagramShape newUndoItem)
            {
                // Single throws unless exactly one shape has that Id.
                var shapeToRestore = Diagram.Shapes.Single(x => x.Id == (string)newUndoItem.Tag);
                // The entry just pushed is replaced with a snapshot of the shape's current state,
                // so Redo can swap it back.
                PopRedoPoint();
                var shape = new RadDiagramShape();
                shape.Content = shapeToRestore.Content;
                shape.Position = shapeToRestore.Position;
                shape.Width = shapeToRestore.Width;
                shape.Height = shapeToRestore.Height;
                shape.Tag = shapeToRestore.Id;

                var p = new MultipleUndoPointEx(shape, UndoItemType.ImageEdit);
                PushRedoPoint(p);

                shapeToRestore.Content = newUndoItem.Content;
                shapeToRestore.Width = newUndoItem.Width;
                shapeToRestore.Height = newUndoItem.Height;
                shapeToRestore.Position = newUndoItem.Position;

                return;
            }

            if (undoItem.UndoItemType == UndoItemType.ImageAdd)
            {
                var item = (RadDiagramShape)undoItem.UndoItem;
                // The same shape object is added again by Redo.
                Diagram.RemoveShape(item);
                return;
            }
            // Any other type is a document edit.
            Editor.Undo();
        }


        public void Redo()
        {
            if (!_DocumentRedoPoints.Any()) return;
            
            var redoItem = PopRedoPoint();
            PushUndoPoint(redoItem);

            if (redoItem.UndoItemType == UndoItemType.Diagram)
            {
                Diagram.UndoRedoService.Redo(); 
                return;
            }

            // Mirrors the image edit case in Undo: the current state goes onto the undo stack in
            // place of the entry, then the stored values are applied.
            if (redoItem.UndoItemType == UndoItemType.ImageEdit && redoItem.UndoItem is RadDiagramShape newRedoItem)
            {
                var shapeToRestore = Diagram.Shapes.Single(x => x.Id == (string)newRedoItem.Tag);
                PopUndoPoint();
                var shape = new RadDiagramShape();
                shape.Content = shapeToRestore.Content;
                shape.Position = shapeToRestore.Position;
                shape.Width = shapeToRestore.Width;
                shape.Height = shapeToRestore.Height;
                shape.Tag = shapeToRestore.Id;

                var p = new MultipleUndoPointEx(shape, UndoItemType.ImageEdit);
                PushUndoPoint(p);

                shapeToRestore.Content = newRedoItem.Content;
                shapeToRestore.Width = newRedoItem.Width;
                shapeToRestore.Height = newRedoItem.Height;
                shapeToRestore.Position = newRedoItem.Position;

                return;
            }

            if (redoItem.UndoItemType == UndoItemType.ImageAdd)
            {
                var item = (RadDiagramShape)redoItem.UndoItem;
                Diagram.AddShape(item);
                return;
            }
            // Set only for document redos, since the other branches have already returned, so
            // EditorContentChanged skips pushing this edit again.
            IsRedoExecuting = true;
            Editor.Redo();
        }


        /// <summary>
        /// Passing true drops every redo entry, as when a new action follows undos.
        /// </summary>
        public void PushUndoPoint(MultipleUndoPointEx point, bool clearRedoBuffer = false)
        {
            _DocumentUndoPoints.Push(point);
            if (clearRedoBuffer) _DocumentRedoPoints.Clear();
            OnStackPointsChanged();
        }


        public void PushRedoPoint(MultipleUndoPointEx point)
        {
            _DocumentRedoPoints.Push(point);
            OnStackPointsChanged();
        }


        /// <summary>
        /// Stack.Pop throws on an empty stack, so callers check Any first.
        /// </summary>
        public MultipleUndoPointEx PopUndoPoint()
        {
            var result = _DocumentUndoPoints.Pop();
            OnStackPointsChanged();
            return result;
        }

        public MultipleUndoPointEx PopRedoPoint()
        {
            var result = _DocumentRedoPoints.Pop();
            OnStackPointsChanged();
            return result;
        }

        /// <summary>
        /// A new diagram command always clears the redo stack.
        /// </summary>
        internal void DiagramContentChanged(CommandEventArgs e) => PushUndoPoint(new MultipleUndoPointEx(e, UndoItemType.Diagram), true);

        internal bool CanUndo() => this._DocumentUndoPoints.Any();

        internal bool CanRedo() => this._DocumentRedoPoints.Any();
    }
}
