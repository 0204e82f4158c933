/*
 * Sits between a viewer UI and the images of the job manager's current job, and keeps two kinds of
 * target. The images whose Selected flag is set become the set that property setters write to, and
 * the first of them becomes the single image that getters read from. Selection changes, and
 * collection changes raised through the JobChange subscription, rebuild these targets, except
 * during an edit session, which freezes them. An edit session snapshots the image so it can be
 * compared or undone, and it can enter crop or exposure mode. Property setters route through OPC,
 * which re-renders the display while editing or the selected thumbnails otherwise, and then raises
 * the change notification. The static Instance is usable only after CreateInstance has run.
 */
using Chimera.ImageProcessing;
using Chimera.Scan.DataModel;
using Chimera.ViewModels.DataModel;
using Chimera.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using IXVEVO.LogHelper;
using PCLStorage;
using EmbeddedResources;

namespace Chimera.ViewModels
{
    /// <summary>
    /// Writes fan out to every selected image, while reads come from one image only, so with a
    /// mixed selection a getter shows the first selected page's value.
    /// </summary>
    public class ViewerViewModel : BindableBase
    {
        #region Instance
        /// <summary>
        /// Assigned only by CreateInstance; the Instance getter throws while it is null.
        /// </summary>
        private static ViewerViewModel _instance;
        #endregion

        #region Members
        private JobManager _JobManager;
        private ImageProcessingModel _ImageProcessingModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds a private JobManager but shares the ImageProcessingModel singleton.
        /// </summary>
        public ViewerViewModel()
        {
            _JobManager = new JobManager();
            _ImageProcessingModel = ImageProcessingModel.Instance;
            Init();
        }
        /// <summary>
        /// Uses the given job manager, whose JobChange event Init subscribes to.
        /// </summary>
        public ViewerViewModel(JobManager jm)
        {
            _JobManager = jm;
            _ImageProcessingModel = ImageProcessingModel.Instance;
            Init();
        }
        /// <summary>
        /// Used by CreateInstance and bound to the shared JobManager.Instance.
        /// </summary>
        private ViewerViewModel(int I)
        {
            I = 1;
            _JobManager = JobManager.Instance;
            _ImageProcessingModel = ImageProcessingModel.Instance;
            Init();
        }
        /// <summary>
        /// Because this is async void and is called from the constructors, only the part before the
        /// first await runs during construction; the folder and blank-file work finishes later,
        /// with no way for the caller to wait for it.
        /// </summary>
        private async void Init()
        {
            using (new Logging(this))
            {
                _bucketImage = new CapturedImage();
                // Getters read _targetGetImage, so pointing it at the placeholder before anything
                // is selected keeps them from dereferencing null.
                _targetGetImage = _bucketImage;
                _targetSetImages = new System.Collections.Generic.List<CapturedImage>();
                // Subscribed before the first await so it is in place when the constructor
                // returns.
                _JobManager.JobChange += JobChangeHandler;
                IFolder imagesFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync(".images", CreationCollisionOption.OpenIfExists);
                // Existence is checked before CreateFileAsync, because OpenIfExists creates an
                // empty file and afterwards there would be no way to tell whether it still needs
                // content.
                var result = await imagesFolder.CheckExistsAsync("Blank.jpg");
                IFile blankFile = await imagesFolder.CreateFileAsync("Blank.jpg", CreationCollisionOption.OpenIfExists);
                if (result == ExistenceCheckResult.NotFound)
                {
                    // Fills the file from the embedded blank image only when it was just created.
                    using (Stream imageStream = EmbeddedResourcesProvider.LoadBlankImage())
                    using (Stream fileStr = await blankFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        await imageStream.CopyToAsync(fileStr);
                        await fileStr.FlushAsync();
                    }
                }
                // BlankFilename is static, so it is set once for all CapturedImage instances and
                // an earlier value is kept.
                if (CapturedImage.BlankFilename == "")
                    CapturedImage.BlankFilename = blankFile.Path;
                // Runs last so any recovered edit renders after the blank file is prepared.
                await TestForEditMode();
            }
        }

        /// <summary>
        /// AddnotRemove true attaches the collection handler to the job's images and false detaches
        /// it; a null job is ignored.
        /// </summary>
        private void JobChangeHandler(Job CurrJob, bool AddnotRemove)
        {
            if (CurrJob != null)
            {
                if (AddnotRemove)
                    CurrJob.ImageCollection.CollectionChanged += ImageCollectionChanged;
                else
                    CurrJob.ImageCollection.CollectionChanged -= ImageCollectionChanged;
            }
        }

        /// <summary>
        /// Any add, remove, move or reset rebuilds the targets; during an edit TargetSelectedImages
        /// returns at once, so the edited image stays the target.
        /// </summary>
        private void ImageCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            TargetSelectedImages();
        }

        #endregion

        #region SingletonMethods
        /// <summary>
        /// Each call builds a new instance and overwrites the stored one.
        /// </summary>
        public static ViewerViewModel CreateInstance()
        {
            _instance = new ViewerViewModel(0);
            return _instance;
        }

        /// <summary>
        /// Throws InvalidOperationException until CreateInstance has been called.
        /// </summary>
        public static ViewerViewModel Instance
        {
            get
            {
                if (_instance == null)
                    throw new System.InvalidOperationException();
                return _instance;
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Thumbnails are square: the getter reads the height and the setter stores a square at the
        /// origin, so 200 becomes Rect(0, 0, 200, 200).
        /// </summary>
        public uint ThumbnailSize
        {
            get
            {
                return (uint)_ImageProcessingModel.ThumbnailSize.Height;
            }
            set
            {
                _ImageProcessingModel.ThumbnailSize = new ImageProcessing.Rect(0, 0, (int)value, (int)value);
            }
        }
        /// <summary>
        /// Square as well; reads the width of DisplaySizeR and writes a square through it.
        /// </summary>
        public uint DisplaySize
        {
            get
            {
                return (uint)DisplaySizeR.Width;
            }
            set
            {
                DisplaySizeR = new ImageProcessing.Rect(0, 0, (int)value, (int)value);
            }
        }

        /// <summary>
        /// In crop mode a display-size change swaps in a fresh ViewableXforms on the target image.
        /// OPC then re-renders only in crop or exposure mode, and because it is called from inside
        /// this setter, the property name notified is DisplaySizeR even when the change came
        /// through DisplaySize.
        /// </summary>
        public ImageProcessing.Rect DisplaySizeR
        {
            get
            {
                return _ImageProcessingModel.DisplaySize;
            }
            set
            {
                _ImageProcessingModel.DisplaySize = value;
                if (_targetGetImage.CropMode == true)
                    _targetGetImage._displayXforms = new ViewableXforms();
                OPC(_targetGetImage.CropMode || _targetGetImage.ExposureMode);
            }
        }

        /// <summary>
        /// Null when there is no current job.
        /// </summary>
        public ObservableCollection<CapturedImage> ImageCollection
        {
            get
            {
                return _JobManager.CurrentJob?.ImageCollection;
            }
        }
        /// <summary>
        /// Ignored while editing. On and Off set every flag, and any other SelectOp toggles each
        /// image on its own, so mixed flags stay mixed.
        /// </summary>
        public void SelectAllThumbnails(SelectOp Sel)
        {
            using (new Logging(this))
            {
                if (_isEditingImage == true)
                    return;
                foreach (CapturedImage I in _JobManager.CurrentJob.ImageCollection)
                {
                    if (Sel == SelectOp.On)
                        I.Selected = true;
                    else if (Sel == SelectOp.Off)
                        I.Selected = false;
                    else
                        I.Selected = !I.Selected;
                }
                TargetSelectedImages();

            }
        }
        /// <summary>
        /// An out-of-range index is ignored without error.
        /// </summary>
        public void SelectThumbnail(int Index, SelectOp Sel)
        {
            using (new Logging(this))
            {
                Logging.Write("SelectThumbnail {0}  Op {1}", Index, Sel);
                if (Index < 0 || Index >= _JobManager.CurrentJob.ImageCollection.Count)
                    return;
                SelectThumbnailImage(_JobManager.CurrentJob.ImageCollection[Index], Sel);
            }

        }
        /// <summary>
        /// Ignored while editing or for a null image; uses the same On, Off and toggle rules, then
        /// rebuilds the targets.
        /// </summary>
        public void SelectThumbnailImage(CapturedImage Img, SelectOp Sel)
        {
            if (_isEditingImage == true)
                return;
            if (Img == null)
                return;

            if (Sel == SelectOp.On)
                Img.Selected = true;
            else if (Sel == SelectOp.Off)
                Img.Selected = false;
            else
                Img.Selected = !Img.Selected;
            TargetSelectedImages();
        }

        /// <summary>
        /// Rebuilds the edit targets from the Selected flags. Does nothing while an image is being
        /// edited, so the edited image stays the target. The getter image and index follow the
        /// first selected page. With nothing selected it falls back to the placeholder image, so
        /// the property getters never see null.
        /// </summary>
        private void TargetSelectedImages()
        {
            if (_isEditingImage == true)
                return;
            _targetSetImages.Clear();
            // -1 means nothing is selected yet. With flags set at indices 1 and 3, the targets
            // become [img1, img3], the index becomes 1 and the getter reads img1.
            int Idx = -1;
            for (int i = 0; i < _JobManager.CurrentJob.ImageCollection.Count; i++)
            {
                CapturedImage I = _JobManager.CurrentJob.ImageCollection[i];
                if (I.Selected == true)
                {
                    _targetSetImages.Add(I);
                    if (Idx == -1)
                    {
                        Idx = i;
                        // The list was just cleared, so element 0 is the first selected image.
                        _targetGetImage = _targetSetImages[0];
                    }
                }
            }
            _targetImageIndex = Idx;
            // An empty selection leaves _targetImageIndex at -1, which makes BeginImageEdit with
            // no argument throw.
            if (_targetSetImages.Count == 0)
                _targetGetImage = _bucketImage;
        }

        /// <summary>
        /// Resumes an edit that was left open: the first image whose Editing flag is set becomes
        /// the only selection, is snapshotted and re-enters edit mode. If it was in crop or
        /// exposure mode, the bitmap display is rebuilt and CropRect is notified. The change named
        /// RecoverImageEdit is raised for the UI, and the method returns after the first such
        /// image.
        /// </summary>
        private async Task TestForEditMode()
        {
            using (new Logging(this))
            {
                try
                {
                    if (_JobManager.CurrentJob != null)
                    {
                        for (int i = 0; i < _JobManager.CurrentJob.ImageCollection.Count; i++)
                        {
                            if (_JobManager.CurrentJob.ImageCollection[i].Editing)
                            {
                                Logging.Write("Recovering image edit {0}", i);
                                // The selection calls must come before _isEditingImage is set,
                                // because every selection method returns early while editing.
                                SelectAllThumbnails(SelectOp.Off);
                                SelectThumbnail(i, SelectOp.On);
                                TargetSelectedImages();
                                // The snapshot is taken now, so changes made before the
                                // interruption count as the unmodified state for IsEditDirty,
                                // UndoEditChanges and EndImageEdit.
                                _unModifiedImage.Copy(_targetGetImage);
                                _isEditingImage = true;
                                bool CropImageChange = false;
                                if (_targetGetImage.CropMode || _targetGetImage.ExposureMode)
                                {
                                    Logging.Write("Recovering CropMode");

                                    _ImageProcessingModel.DisplayAsBitmap = true;
                                    await _ImageProcessingModel.PrepDisplayImage(_targetGetImage);
                                    await RenderDisplayCntl();
                                    OnPropertyChanged(nameof(CropRect));
                                    CropImageChange = true;
                                }
                                OnPropertyChanged("RecoverImageEdit");
                                // Passes on whether the crop or exposure display was rebuilt.
                                _targetGetImage.DisplayFile.OPC(CropImageChange);
                                OnPropertyChanged(nameof(DisplayFile));
                                return;
                            }
                        }
                    }
                }
                catch (Exception EX)
                {
                    Logging.WriteException(EX);
                    // A failure during recovery leaves edit mode off so selection works again; the
                    // image's Editing flag is not changed here.
                    _isEditingImage = false;

                }
            }
        }

        /// <summary>
        /// Counts the setter targets, which stay frozen during an edit.
        /// </summary>
        public int SelectedThumbnailCount
        {
            get
            {
                return _targetSetImages.Count;
            }
        }

        /// <summary>
        /// With the default -1, the first selected image is edited, and the method throws if
        /// nothing is selected. With an explicit index, the SelectedIndex setter makes that image
        /// the only selection (an out-of-range index becomes 0). It then snapshots, marks Editing,
        /// renders, and saves in the background so that TestForEditMode can find the flag later.
        /// </summary>
        public async Task BeginImageEdit(int Index = -1)
        {
            using (new Logging(this))
            {
                if (Index == -1)
                {
                    if (_targetImageIndex == -1)
                        throw new Exception("Edit without selection");
                    Index = _targetImageIndex;
                }
                else
                {
                    SelectedIndex = Index;
                }
                // Copies the target's properties into the snapshot before anything is changed.
                _unModifiedImage.Copy(_targetGetImage);
                _targetGetImage.Editing = true;
                _isEditingImage = true;
                await RenderDisplayCntl();
                _JobManager.SaveToStorage().Forget();

            }
        }
        public CapturedImage ImageEditing
        {
            get
            {
                return _targetGetImage;
            }
        }

        /// <summary>
        /// Does nothing outside an edit and throws while crop or exposure mode is on, so
        /// EndCropMode or EndExposureMode must run first. The thumbnail is re-rendered only when
        /// the properties differ from the snapshot; then the flags are cleared and the job is saved
        /// in the background.
        /// </summary>
        public void EndImageEdit()
        {
            using (new Logging(this))
            {
                if (!_isEditingImage)
                    return;
                if (_targetGetImage.CropMode)
                    throw new Exception("Cannot EndImageEdit while in CropMode");
                if (_targetGetImage.ExposureMode)
                    throw new Exception("Cannot EndImageEdit while in ExposureMode");

                _targetGetImage.CropMode = false;
                if (!_unModifiedImage.IsEqualProperties(_targetGetImage))
                    _targetGetImage.ReRenderThumbnail(true).Forget();
                _isEditingImage = false;
                _targetGetImage.Editing = false;
                _JobManager.SaveToStorage().Forget();
            }
        }

        /// <summary>
        /// Ignored outside an edit. CropMode is set before PrepDisplayImage, unlike exposure mode,
        /// and CropRect is notified after the render so the UI reads it against the new display.
        /// </summary>
        public async Task BeginCropMode()
        {
            using (new Logging(this))
            {
                if (!_isEditingImage)
                    return;

                _ImageProcessingModel.DisplayAsBitmap = true;
                _targetGetImage.CropMode = true;
                await _ImageProcessingModel.PrepDisplayImage(_targetGetImage);
                await RenderDisplayCntl();
                OnPropertyChanged(nameof(CropRect));
            }
        }
        /// <summary>
        /// Unlike BeginCropMode, this throws instead of returning when no edit is open.
        /// </summary>
        public async Task EndCropMode()
        {
            using (new Logging(this))
            {
                if (!_isEditingImage)
                    throw new Exception("Can Only crop when Editing");

                _targetGetImage.CropMode = false;
                _ImageProcessingModel.DisplayAsBitmap = false;
                await RenderDisplayCntl();
            }
        }
        /// <summary>
        /// Reads the placeholder when nothing is selected.
        /// </summary>
        public bool IsCropMode
        {
            get
            {
                return _targetGetImage.CropMode;
            }
        }

        /// <summary>
        /// async void, so callers cannot await it or catch its exceptions. PrepDisplayImage gets
        /// true as its second argument, and ExposureMode is set only after the prep completes.
        /// </summary>
        public async void BeginExposureMode()
        {
            using (new Logging(this))
            {
                if (!_isEditingImage)
                    return;

                _ImageProcessingModel.DisplayAsBitmap = true;
                await _ImageProcessingModel.PrepDisplayImage(_targetGetImage, true);
                _targetGetImage.ExposureMode = true;
                await RenderDisplayCntl();

            }
        }
        /// <summary>
        /// Mirrors EndCropMode: it throws outside an edit, clears the mode, switches back from
        /// bitmap display and re-renders.
        /// </summary>
        public async void EndExposureMode()
        {
            using (new Logging(this))
            {
                if (!_isEditingImage)
                    throw new Exception("Can Only crop when Editing");

                _targetGetImage.ExposureMode = false;
                _ImageProcessingModel.DisplayAsBitmap = false;
                await RenderDisplayCntl();
            }
        }
        public bool IsExposureMode
        {
            get
            {
                return _targetGetImage.ExposureMode;
            }
        }

        public bool IsEditingImage
        {
            get
            {
                return _isEditingImage;
            }
        }

        /// <summary>
        /// The setter clamps any out-of-range value to 0, so 5 with three images selects image 0.
        /// It makes that image the only selection and target, clearing every other Selected flag,
        /// and builds the target list itself instead of calling TargetSelectedImages. It does not
        /// check _isEditingImage, which BeginImageEdit depends on.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _targetImageIndex;
            }
            set
            {
                if (value < 0 || value >= _JobManager.CurrentJob.ImageCollection.Count)
                    value = 0;
                _targetImageIndex = value;
                _targetSetImages.Clear();
                for (int i = 0; i < _JobManager.CurrentJob.ImageCollection.Count; i++)
                {
                    if (_targetImageIndex == i)
                    {
                        _JobManager.CurrentJob.ImageCollection[i].Selected = true;
                        _targetGetImage = _JobManager.CurrentJob.ImageCollection[i];
                        _targetSetImages.Add(_targetGetImage);
                    }
                    else
                    {
                        _JobManager.CurrentJob.ImageCollection[i].Selected = false;

                    }
                }
                Logging.Write("InitialDisplayFile {0} {1}", _targetGetImage.DisplayRendering.ToString(), _targetGetImage.DisplayFile.Filename);
            }
        }

        /// <summary>
        /// Equal or out-of-range indices are ignored. The item is removed and then inserted into
        /// the shortened list: with four images, moving 0 to 3 puts it last. Selected flags travel
        /// with the images, and each of the two collection events rebuilds the targets.
        /// </summary>
        public void ReOrderImage(int fromIndex, int toIndex)
        {
            using (new Logging(this))
            {
                if (fromIndex == toIndex)
                    return;

                if (fromIndex >= _JobManager.CurrentJob.ImageCollection.Count ||
                    fromIndex < 0 ||
                    toIndex >= _JobManager.CurrentJob.ImageCollection.Count ||
                    toIndex < 0)
                    return;
                CapturedImage I = _JobManager.CurrentJob.ImageCollection[fromIndex];
                _JobManager.CurrentJob.ImageCollection.RemoveAt(fromIndex);
                _JobManager.CurrentJob.ImageCollection.Insert(toIndex, I);
            }
        }

        /// <summary>
        /// An open edit is closed first (which throws in crop or exposure mode), and its index is
        /// remembered. After deletion the image now at that position is selected, or the last one
        /// if the index equals the new count. With five images and index 4 deleted, image 3 is
        /// selected. An index still further past the end becomes 0 through the SelectedIndex clamp.
        /// </summary>
        public void DeleteImages()
        {
            using (new Logging(this))
            {
                int ErstwhileSelIndx = -1;
                if (_isEditingImage)
                {
                    ErstwhileSelIndx = _targetImageIndex;
                    EndImageEdit();
                }

                // Iterating backward keeps the indices of not-yet-visited images valid after each
                // RemoveAt.
                for (int i = _JobManager.CurrentJob.ImageCollection.Count - 1; i >= 0; i--)
                {
                    if (_JobManager.CurrentJob.ImageCollection[i].Selected)
                        _JobManager.CurrentJob.ImageCollection.RemoveAt(i);
                }
                if (ErstwhileSelIndx != -1 && _JobManager.CurrentJob.ImageCollection.Count > 0)
                {
                    if (ErstwhileSelIndx == _JobManager.CurrentJob.ImageCollection.Count)
                        ErstwhileSelIndx--;
                    SelectedIndex = ErstwhileSelIndx;
                }
            }
        }

        public void DuplicateImages()
        {
            using (new Logging(this))
            {
                for (int i = _JobManager.CurrentJob.ImageCollection.Count - 1; i >= 0; i--)
                {
                    if (_JobManager.CurrentJob.ImageCollection[i].Selected)
                    {
                        CapturedImage I = new CapturedImage(_JobManager.CurrentJob.ImageCollection[i]);

                    }
                }
            }
        }


        /// <summary>
        /// False outside an edit; otherwise true when any property differs from the snapshot.
        /// </summary>
        bool IsEditDirty
        {
            get
            {
                if (!_isEditingImage) return false;
                return !_targetGetImage.IsEqualProperties(_unModifiedImage);
            }
        }

        /// <summary>
        /// Copies the snapshot back onto the edited image and does nothing outside an edit.
        /// </summary>
        public void UndoEditChanges()
        {
            using (new Logging(this))
            {
                if (!_isEditingImage)
                    return;
                _targetGetImage.Copy(_unModifiedImage);
            }
        }

        /// <summary>
        /// When imageChange is true, this re-renders the edited display through the coalescing
        /// RenderDisplayCntl, or otherwise re-renders each target's thumbnail one after another.
        /// The notification and the optional callback come only after rendering, and since this is
        /// async void, setters return before either happens.
        /// </summary>
        async private void OPC(bool imageChange, [CallerMemberName]string propertyName = null, Action a = null)
        {
            if (imageChange)
            {
                if (_isEditingImage)
                {
                    await RenderDisplayCntl();
                }
                else
                {
                    // The loop walks a copy because a collection change during an await can clear
                    // _targetSetImages, which would break enumeration of the live list.
                    List<CapturedImage> tI = new List<CapturedImage>();
                    foreach (CapturedImage I in _targetSetImages)
                        tI.Add(I);
                    foreach (CapturedImage I in tI)
                        await I.ReRenderThumbnail(false);
                }
            }
            OnPropertyChanged(propertyName);
            a?.Invoke();
        }
        /// <summary>
        /// The in-progress and pending flags are shared by RenderDisplayCntl and
        /// RenderOutputDisplayCntl. They are plain fields with no lock.
        /// </summary>
        private bool _renderDisplayInProgress = false;
        private bool _renderDisplayPending = false;
        /// <summary>
        /// A call made while a render is running only marks one as pending and returns at once, so
        /// awaiting it does not wait for the image. The running call loops until no request is
        /// pending, so three requests arriving during one render cause a single extra render. The
        /// finally block clears the in-progress flag even if rendering throws.
        /// </summary>
        async private Task RenderDisplayCntl()
        {
            if (_renderDisplayInProgress)
            {
                _renderDisplayPending = true;
                Logging.Write("Set Render Pending");
            }
            else
            {
                _renderDisplayInProgress = true;
                try
                {
                    Logging.Write("Render Normal");
                    // Each pass renders whatever _targetGetImage is at that moment.
                    await _targetGetImage.RenderDisplay();
                    while (_renderDisplayPending)
                    {
                        _renderDisplayPending = false;
                        Logging.Write("Render from Pending");
                        await _targetGetImage.RenderDisplay();
                    }
                }
                finally
                {
                    _renderDisplayInProgress = false;
                }
            }
        }

        /// <summary>
        /// Increments the job's ZoomCount, sets the zoom flag and renders the output display.
        /// </summary>
        public async Task BeginImageZoom()
        {
            using (new Logging(this))
            {
                Logging.Write("BeginImageZoom - Render output image");
                _JobManager.CurrentJob.ZoomCount++;
                _isZoomingImage = true;
                await RenderOutputDisplayCntl();
            }
        }

        public bool IsZoomingImage
        {
            get
            {
                return _isZoomingImage;
            }
        }

        public CapturedImage ImageZooming
        {
            get
            {
                return _targetGetImage;
            }
        }
        /// <summary>
        /// Clears the flag and saves the job in the background, which persists the ZoomCount
        /// change.
        /// </summary>
        public void EndImageZoom()
        {
            using (new Logging(this))
            {
                _isZoomingImage = false;
                _JobManager.SaveToStorage().Forget();
            }
        }

        /// <summary>
        /// Shares the flags with RenderDisplayCntl, so a request made during either kind of render
        /// reruns whichever kind is in progress. forceRender is true only when the model's
        /// OutputCompression differs from the job shortcut's; the model is then updated, so the
        /// next call is false unless the shortcut changes. Pending reruns reuse the same value.
        /// </summary>
        private async Task RenderOutputDisplayCntl()
        {
            if (_renderDisplayInProgress)
            {
                _renderDisplayPending = true;
                Logging.Write("Set Render Pending");
            }
            else
            {
                _renderDisplayInProgress = true;
                try
                {
                    Logging.Write("Render Normal");
                    bool forceRender = !(_ImageProcessingModel.OutputCompression == _JobManager.CurrentJob.Shortcut.OutputCompression);
                    _ImageProcessingModel.OutputCompression = _JobManager.CurrentJob.Shortcut.OutputCompression;

                    await _targetGetImage.RenderOutputDisplay(forceRender);
                    while (_renderDisplayPending)
                    {
                        _renderDisplayPending = false;
                        Logging.Write("Render from Pending");
                        await _targetGetImage.RenderOutputDisplay(forceRender);
                    }
                }
                finally
                {
                    _renderDisplayInProgress = false;
                }
            }
        }

        /// <summary>
        /// Applied to every target; OPC(false) only notifies and renders nothing.
        /// </summary>
        public PageContent Content
        {
            get
            {
                return _targetGetImage.Content;
            }
            set
            {
                bool Changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.Content != value)
                    {
                        Changed = true;
                        I.Content = value;
                    }
                }
                if (Changed)
                {
                    OPC(false);
                }
            }
        }
        /// <summary>
        /// Applied to every target and re-renders, because OPC is called with true.
        /// </summary>
        public ColorMode ColorMode
        {
            get
            {
                return _targetGetImage.ColorMode;
            }
            set
            {
                bool Changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.ColorMode != value)
                    {
                        Changed = true;
                        I.ColorMode = value;
                    }
                }
                if (Changed)
                {
                    OPC(true);
                }

            }
        }

        public int Width
        {
            get
            {
                return _targetGetImage.Width;
            }
        }
        public int Height
        {
            get
            {
                return _targetGetImage.Height;
            }
        }
        /// <summary>
        /// Clamped to the range -45 to 45 before it is applied, so 60 becomes 45 on every target.
        /// </summary>
        public double Angle
        {
            get
            {
                return _targetGetImage.Angle;
            }
            set
            {
                bool changed = false;
                if (value > 45.0)
                    value = 45.0;
                if (value < -45.0)
                    value = -45.0;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.Angle != value)
                    {
                        changed = true;
                        I.Angle = value;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }
            }
        }

        /// <summary>
        /// Adds to each target's own rotation, so a mixed selection keeps its differences. The sum
        /// is passed on as is: 0 turned Left gives -90, and 270 turned Right gives 360. Any other
        /// RDirection leaves it unchanged. The name is passed explicitly so that Rotation is
        /// notified and not Rotate, and a runs after rendering.
        /// </summary>
        public void Rotate(RDirection rdir, Action a = null)
        {
            foreach (CapturedImage I in _targetSetImages)
            {
                int rotation = I.Rotation;

                switch (rdir)
                {
                    case RDirection.Left:
                        rotation -= 90;
                        break;
                    case RDirection.Right:
                        rotation += 90;
                        break;
                    case RDirection.UpsideDown:
                        rotation += 180;
                        break;
                }
                I.Rotation = rotation;
            }
            OPC(true, nameof(Rotation), a);
        }
        /// <summary>
        /// Sets the same absolute rotation on every target.
        /// </summary>
        public int Rotation
        {
            get
            {
                return _targetGetImage.Rotation;
            }
            set
            {
                bool changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.Rotation != value)
                    {
                        changed = true;
                        I.Rotation = value;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }
            }
        }
        /// <summary>
        /// Toggles from the getter image's value, so with the first image false and the second
        /// true, both end up true.
        /// </summary>
        public void Invert()
        {
            Inverted = !_targetGetImage.Inverted;
        }

        public bool Inverted
        {
            get { return _targetGetImage.Inverted; }
            set
            {
                bool changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.Inverted != value)
                    {
                        changed = true;
                        I.Inverted = value;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }
            }
        }

        /// <summary>
        /// Clamped to MinBrightness..MaxBrightness, so 150 becomes 100 on every target.
        /// </summary>
        public int Brightness
        {
            get
            {
                return _targetGetImage.Brightness;
            }
            set
            {
                bool changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {

                    int nB = (value < MinBrightness) ? MinBrightness : value;
                    nB = (nB > MaxBrightness) ? MaxBrightness : nB;
                    if (I.Brightness != nB)
                    {
                        changed = true;
                        I.Brightness = nB;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }

            }
        }
        public int MinBrightness { get { return -100; } }
        public int MaxBrightness { get { return 100; } }

        /// <summary>
        /// Clamped to MinContrast..MaxContrast in the same way as Brightness.
        /// </summary>
        public int Contrast
        {
            get
            {
                return _targetGetImage.Contrast;
            }
            set
            {
                bool changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    int nB = (value < MinContrast) ? MinContrast : value;
                    nB = (nB > MaxContrast) ? MaxContrast : nB;
                    if (I.Contrast != nB)
                    {
                        changed = true;
                        I.Contrast = nB;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }

            }
        }
        public int MinContrast { get { return -100; } }
        public int MaxContrast { get { return 100; } }
        /// <summary>
        /// Unlike the other setters, this writes only the getter image, not every target.
        /// </summary>
        public Rect CropRect
        {
            get
            {
                return _targetGetImage.CropRect;
            }
            set
            {
                if (!_targetGetImage.CropRect.IsEqual(value))
                {
                    _targetGetImage.CropRect = value;
                    OPC(true);
                }
            }
        }

        /// <summary>
        /// Also writes only the getter image, then re-renders.
        /// </summary>
        public Rect CropRectUpright
        {
            get
            {
                return _targetGetImage.CropRectUpright;
            }
            set
            {
                if (!_targetGetImage.CropRectUpright.IsEqual(value))
                {
                    _targetGetImage.CropRectUpright = value;
                    OPC(true);
                }
            }
        }
        /// <summary>
        /// Writes only the getter image, notifies CropRect instead of its own name, and does not
        /// re-render.
        /// </summary>
        public Rect CropRectDisplay
        {
            get
            {
                return _targetGetImage.CropRectDisplay;
            }
            set
            {
                if (!_targetGetImage.CropRectDisplay.IsEqual(value))
                {
                    _targetGetImage.CropRectDisplay = value;
                    OnPropertyChanged(nameof(CropRect));
                }
            }
        }
        public int Resolution
        {
            get
            {
                return _targetGetImage.Resolution;
            }
        }
        /// <summary>
        /// Backed by the images' AutoExpose property.
        /// </summary>
        public bool AutoExposure
        {
            get
            {
                return _targetGetImage.AutoExpose;
            }
            set
            {
                bool changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.AutoExpose != value)
                    {
                        changed = true;
                        I.AutoExpose = value;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }
            }
        }
        public bool AutoOrient
        {
            get
            {
                return _targetGetImage.AutoOrient;
            }
            set
            {
                bool changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.AutoOrient != value)
                    {
                        changed = true;
                        I.AutoOrient = value;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }
            }
        }
        public bool AutoDeskew
        {
            get
            {
                return _targetGetImage.AutoDeskew;
            }
            set
            {
                bool changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.AutoDeskew != value)
                    {
                        changed = true;
                        I.AutoDeskew = value;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }
            }
        }

        /// <summary>
        /// Not clamped here, unlike Brightness and Contrast.
        /// </summary>
        public int Midtone
        {
            get
            {
                return _targetGetImage.Midtone;
            }
            set
            {
                bool changed = false;
                foreach (CapturedImage I in _targetSetImages)
                {
                    if (I.Midtone != value)
                    {
                        changed = true;
                        I.Midtone = value;
                    }
                }
                if (changed)
                {
                    OPC(true);
                }
            }
        }


        public ViewableFile OriginalFile
        {
            get
            {
                return _targetGetImage.OriginalFile;
            }
        }
        public ViewableFile DisplayFile
        {
            get
            {
                return _targetGetImage.DisplayFile;
            }
        }
        /// <summary>
        /// Assigned to every target without comparison, so each set re-renders even when the value
        /// is unchanged.
        /// </summary>
        public string Basename
        {
            get
            {
                return _targetGetImage.Basename;
            }
            set
            {

                foreach (CapturedImage I in _targetSetImages)
                {
                    I.Basename = value;
                }
                OPC(true);
            }
        }


        #endregion
        #region Members
        /// <summary>
        /// -1 means no selection; otherwise this is the collection index of the first selected
        /// image.
        /// </summary>
        int _targetImageIndex = -1;
        /// <summary>
        /// Placeholder read by getters when nothing is selected; Init replaces it.
        /// </summary>
        private CapturedImage _bucketImage = new CapturedImage();
        /// <summary>
        /// Setter targets; rebuilt from the Selected flags and frozen during an edit.
        /// </summary>
        private List<CapturedImage> _targetSetImages = new List<CapturedImage>();
        /// <summary>
        /// Property snapshot taken when an edit begins or is recovered.
        /// </summary>
        CapturedImage _unModifiedImage = new CapturedImage();
        bool _isEditingImage = false;
        /// <summary>
        /// Getter target; null until the synchronous part of Init sets it.
        /// </summary>
        CapturedImage _targetGetImage;
        bool _isZoomingImage = false;
        #endregion
    }
}
