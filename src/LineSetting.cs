/*
 * Builds and maintains the puzzle board view: it derives a filled/empty answer grid from
 * gameManager's colorSet, writes run-length clue numbers for every column and row as rich-text
 * TextMesh labels, and draws the grid lines. Start runs setup in a fixed order: sprite choice, a
 * one-frame wait, answer allocation, clue creation, line creation, and then the endless
 * clue-tracking loop. After setup, AxisXCheck and AxisYCheck rebuild one column's or row's clue by
 * comparing answer with gameManager.myNote, and can start an automatic cross-fill of that line.
 * The remaining methods reposition clues for zoom and board movement, slide the clue strips in and
 * out, and rescale the thin lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineSetting : MonoBehaviour
{
    public GameObject gameParent;
    public GameObject gamePanel;
    public GameObject gameBoard;
    public Camera mainCamera;
    public GameObject line;

    public Sprite selectLineSpr;
    public Sprite nonSelectLineSpr;
    public Sprite bigMapSelectLineSpr;
    public Sprite normalSelectLineSpr;
    public Sprite bigMapNonSelectLineSpr;
    public Sprite normalNonSelectLineSpr;
    public GameManager gameManager;

    /// <summary>
    /// Board width in world units. LineSettingStart computes it from three scales, while
    /// TextSetting and TextPosChange overwrite it with the panel and board scales only.
    /// </summary>
    float mapSize;
    int width;
    int height;
    /// <summary>
    /// Shared from gameManager in Start. Any cell that is not exactly Color.white is treated as a
    /// filled answer cell.
    /// </summary>
    public Color[,] colorSet;
    /// <summary>
    /// answer[x, y] is true for cells that must be filled. x runs over columns and y over rows,
    /// with y = 0 as the lowest row in the clue layout.
    /// </summary>
    public bool[,] answer;

    /// <summary>
    /// lineXSet holds horizontal lines and lineYSet vertical ones. Only thin interior lines are
    /// kept, so borders and every fifth line are never resized by LineSizeSetting.
    /// </summary>
    public List<Transform> lineXSet = new List<Transform>();
    public List<Transform> lineYSet = new List<Transform>();

    public GameObject xTextSet;
    public GameObject yTextSet;
    public GameObject xTextObj;
    public GameObject yTextObj;
    public GameObject textLineObj;
    public Sprite[] numSpr;

    /// <summary>
    /// Rich-text opening tags wrapped around clue numbers. color_1 and color_2 alternate between
    /// consecutive runs, and answerColor marks finished runs, finished lines and empty lines.
    /// </summary>
    string color_1 = "<color=#000000>";
    string color_2 = "<color=#000000>";
    string answerColor = "<color=#ffffff>";

    /// <summary>
    /// One clue label per column and per row, indexed like answer, plus the divider objects placed
    /// after every fifth cell.
    /// </summary>
    public GameObject[] xTextObjSet;
    public GameObject[] yTextObjSet;
    public GameObject[] xTextLineObjSet;
    public GameObject[] yTextLineObjSet;
    /// <summary>
    /// Handles of the running slide coroutines, kept so a new toggle can stop the one in flight.
    /// The On flags record which direction was requested last.
    /// </summary>
    public Coroutine xTextSetPosChange;
    public Coroutine yTextSetPosChange;
    bool xTextSetPosChangeOn;
    bool yTextSetPosChangeOn;

    public float lineSize;
    public Color midLineColor;
    


    /// <summary>
    /// gameManager's width, height, colorSet and myNote are read only after one frame has passed.
    /// answer is allocated before TextSetting because TextSetting fills it and evaluates clues from
    /// it at once.
    /// </summary>
    IEnumerator Start()
    {
        LineImgSetting();
        yield return null;

        // Clearing first means the lists hold only the lines created in this setup.
        lineXSet.Clear();
        lineYSet.Clear();

        width = gameManager.width;
        height = gameManager.height;
        colorSet = gameManager.colorSet;
        answer = new bool[width, height];

        TextSetting(width, height);
        LineSettingStart(width, height);
        // Started last because TextObjMove iterates xTextObjSet and yTextObjSet, which TextSetting
        // creates.
        StartCoroutine(TextObjMove());
    }

    void LineImgSetting()
    {
        // Any nonzero bigMapZoneNum selects the big-map sprite pair, and zero selects the normal
        // pair. TextSetting and SelectTextColorChange read these sprites, so this must run first.
        if (DataBase.GetInstance.bigMapZoneNum != 0)
        {
            selectLineSpr = bigMapSelectLineSpr;
            nonSelectLineSpr = bigMapNonSelectLineSpr;
        }

        else
        {
            selectLineSpr = normalSelectLineSpr;
            nonSelectLineSpr = normalNonSelectLineSpr;
        }
    }


    /// <summary>
    /// Rebuilds row yPos's clue by scanning left to right. Consecutive answer cells form a run, and
    /// each run's length is appended, space separated, when a gap cell or the row's last cell ends
    /// it. Example with width 7 and answer 1101110: the gap at x = 2 writes 2 and the gap at x = 6
    /// writes 3, giving " 2 3" wrapped in color tags. A run is drawn in answerColor when
    /// partNumMark is on and every cell of that run is marked TRUE.
    /// </summary>
    public void AxisYCheck(int yPos)
    {
        int tileNum = 0;
        int fillCount = 0;
        int answerCount = 0;
        int myCount = 0;
        // totalCount and myCount count all answer cells in the row and those marked TRUE.
        // myFillCount counts cells whose mark agrees with the answer: answer cells marked TRUE and
        // other cells not marked TRUE. fillCount and answerCount cover only the current run.
        int totalCount = 0;
        int myFillCount = 0;
        TextMesh textMesh = yTextObjSet[yPos].GetComponent<TextMesh>();
        textMesh.text = string.Empty;
        for (int i = 0; i < width; i++)
        {
            if (answer[i, yPos])
            {
                fillCount++;
                totalCount++;
                if (gameManager.myNote[i, yPos] == GameManager.TILEINFO.TRUE)
                {
                    answerCount++;
                    myFillCount++;
                    myCount++;
                }
            }


            else
            {
                if (gameManager.myNote[i, yPos] != GameManager.TILEINFO.TRUE)
                {
                    myFillCount++;
                }


                if (fillCount == 0 && textMesh.text == string.Empty)
                {

                }

                else if (fillCount != 0)
                {
                    tileNum++;
                    // tileNum is the 1-based run index, so the first run takes color_2, the second
                    // color_1, and so on alternately.
                    textMesh.text += " ";
                    if (answerCount == fillCount && gameManager.partNumMark)
                    {
                        textMesh.text = textMesh.text + answerColor + fillCount.ToString() + "</color>";
                    }
                    else if (tileNum % 2 == 0)
                    {
                        textMesh.text = textMesh.text + color_1 + fillCount.ToString() + "</color>";
                    }
                    else
                    {
                        textMesh.text = textMesh.text + color_2 + fillCount.ToString() + "</color>";
                    }
                    fillCount = 0;
                    answerCount = 0;

                }
            }

            // This check runs after the current cell was counted, so a run that reaches the last
            // cell includes that cell before it is flushed here.
            if (i == width - 1)
            {
                if (fillCount != 0)
                {
                    tileNum++;
                    textMesh.text = textMesh.text + " ";
                    if (answerCount == fillCount && gameManager.partNumMark)
                    {
                        textMesh.text = textMesh.text + answerColor + fillCount.ToString() + "</color>";
                    }
                    else if (tileNum % 2 == 0)
                    {
                        textMesh.text = textMesh.text + color_1 + fillCount.ToString() + "</color>";
                    }
                    else
                    {
                        textMesh.text = textMesh.text + color_2 + fillCount.ToString() + "</color>";
                    }
                    fillCount = 0;
                    answerCount = 0;
                }
                else if (fillCount == 0 && textMesh.text == string.Empty)
                {
                    // A row with no answer cells gets the clue 0. Because totalCount and myCount
                    // are then both 0, the check below always recolors it as solved.
                    textMesh.text = answerColor + "0</color>";
                }


                // This holds when every answer cell in the row is marked TRUE. Marks on other
                // cells are not part of either count.
                if (totalCount == myCount)
                {
                    //정답과 제 정답이 일치할 때
                    //문자에서 숫자만 남김
                    string str = System.Text.RegularExpressions.Regex.Replace(textMesh.text, @"<.*?>", string.Empty);
                    textMesh.text = answerColor + str + "</color>";
                }

                // myFillCount equals width only when every cell of the row agrees with the answer.
                // The cross-fill also needs both gameManager options to be on.
                if (myFillCount == width && gameManager.autoFillCloss && gameManager.tileFill)
                    StartCoroutine(AutoFillCrossY(yPos));
            }

        }
    }


    /// <summary>
    /// Waits until the end of the frame, then passes every cell of the row still marked NONE to
    /// gameManager.CheckImageDraw. Cells in any other state are left alone.
    /// </summary>
    IEnumerator AutoFillCrossY(int yPos)
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < width; i++)
        {
            if (gameManager.myNote[i, yPos] == GameManager.TILEINFO.NONE)
                gameManager.CheckImageDraw(i, yPos);
        }
    }



    /// <summary>
    /// Column counterpart of AxisYCheck with the same counters and coloring rules. It scans from
    /// the top row (height - 1) down to 0 and separates runs with line breaks, so the clue stacks
    /// top to bottom. Example with height 5 and the column 0,1,1,0,1 from y = 0 upward: y = 4 is
    /// scanned first, giving 1 and then 2.
    /// </summary>
    public void AxisXCheck(int xPos)
    {
        int tileNum = 0;
        int fillCount = 0;
        int answerCount = 0;
        int myCount = 0;
        int totalCount = 0;
        int myFillCount = 0;

        TextMesh textMesh = xTextObjSet[xPos].GetComponent<TextMesh>();
        textMesh.text = string.Empty;
        for (int i = height - 1; i >= 0; i--)
        {
            if (answer[xPos, i])
            {
                fillCount++;
                totalCount++;
                if (gameManager.myNote[xPos, i] == GameManager.TILEINFO.TRUE)
                {
                    answerCount++;
                    myFillCount++;
                    myCount++;
                }
            }


            else
            {
                if (gameManager.myNote[xPos, i] != GameManager.TILEINFO.TRUE)
                {
                    myFillCount++;
                }

                if (fillCount == 0 && textMesh.text == string.Empty)
                {

                }

                else if (fillCount != 0)
                {
                    tileNum++;
                    textMesh.text += "\n";
                    if (answerCount == fillCount && gameManager.partNumMark)
                    {
                        textMesh.text = textMesh.text + answerColor + fillCount.ToString() + "</color>";
                    }
                    else if (tileNum % 2 == 0)
                    {
                        textMesh.text = textMesh.text + color_1 + fillCount.ToString() + "</color>";
                    }
                    else
                    {
                        textMesh.text = textMesh.text + color_2 + fillCount.ToString() + "</color>";
                    }
                    fillCount = 0;
                    answerCount = 0;

                }
            }

            if (i == 0)
            {
                if (fillCount != 0)
                {
                    tileNum++;
                    textMesh.text = textMesh.text + "\n";
                    if (answerCount == fillCount && gameManager.partNumMark)
                    {
                        textMesh.text = textMesh.text + answerColor + fillCount.ToString() + "</color>";
                    }
                    else if (tileNum % 2 == 0)
                    {
                        textMesh.text = textMesh.text + color_1 + fillCount.ToString() + "</color>";
                    }
                    else
                    {
                        textMesh.text = textMesh.text + color_2 + fillCount.ToString() + "</color>";
                    }
                    fillCount = 0;
                    answerCount = 0;
                }
                else if (fillCount == 0 && textMesh.text == string.Empty)
                {
                    textMesh.text = answerColor + "0</color>";
                }


                if (totalCount == myCount)
                {
                    //정답과 제 정답이 일치할 때
                    //문자에서 숫자만 남김
                    string str = System.Text.RegularExpressions.Regex.Replace(textMesh.text, @"<.*?>", string.Empty);
                    textMesh.text = answerColor + str + "</color>";
                }
                

                // Cross-fill of the column needs all height cells of it to agree with the answer.
                if (myFillCount == height && gameManager.autoFillCloss && gameManager.tileFill)
                    StartCoroutine(AutoFillCrossX(xPos));
            }

        }
    }

    /// <summary>
    /// Same as AutoFillCrossY, but for column xPos.
    /// </summary>
    IEnumerator AutoFillCrossX(int xPos)
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < height; i++)
        {
            if (gameManager.myNote[xPos, i] == GameManager.TILEINFO.NONE)
                gameManager.CheckImageDraw(xPos, i);
        }
    }

    void LineSettingStart(int width, int height)
    {
        // The combined x-scale of the three objects gives the board's world width, so the cell
        // sizes below are in world units.
        mapSize = gameParent.transform.localScale.x * gamePanel.transform.localScale.x * gameBoard.transform.localScale.x;

        float xcellSize = mapSize / width;
        float ycellSize = mapSize / height;

        // Equals 100 world units per screen pixel. For example, orthographicSize 5 on a
        // 1920-pixel-tall screen gives 10 / 19.2 ≈ 0.52.
        lineSize = mainCamera.orthographicSize * 2 / (Screen.height * 0.01f);

        for (int i = 0; i <= height; i++)
        {

            GameObject newline = Instantiate(line);
            // Rows are spaced by ycellSize (mapSize / height), as the row clues are.
            newline.transform.position = new Vector3(mapSize / 2, i * ycellSize, -2f) + gameParent.transform.position;
            newline.transform.localScale = new Vector3(mapSize * 100, lineSize, 0f);
            if (i == 0 || i == height)
            {
                // Border thickness becomes 2 * lineSize. Its z is lowered by 0.02, against 0.01
                // for fifth lines, so the three kinds of line never share a depth.
                newline.GetComponent<SpriteRenderer>().color = Color. black;
                float cell = newline.transform.localScale.y;
                newline.transform.localScale = new Vector3(newline.transform.localScale.x, cell + lineSize, newline.transform.localScale.z);
                newline.transform.localPosition -= new Vector3(0f, 0f, 0.02f);
            }

            else if (i % 5 == 0)
            {
                newline.GetComponent<SpriteRenderer>().color = this.midLineColor;
                float midCell = newline.transform.localScale.y;
                newline.transform.localScale = new Vector3(newline.transform.localScale.x, midCell + lineSize, newline.transform.localScale.z);
                newline.transform.localPosition -= new Vector3(0f, 0f, 0.01f);

            }

            else
                lineXSet.Add(newline.transform);

            // SetParent keeps world position, rotation and scale, so the world-space values set
            // above survive under gameBoard.
            newline.transform.SetParent(gameBoard.transform);
        }

        for (int i = 0; i <= width; i++)
        {
            GameObject newline = Instantiate(line);
            // Vertical lines follow the same rules, with x positions spaced by xcellSize and
            // thickness on the x axis.
            newline.transform.position = new Vector3(i * xcellSize, mapSize / 2, -2f) + gameParent.transform.position;
            newline.transform.localScale = new Vector3(lineSize, mapSize * 100, 0f);
            
            if (i == 0 || i == width)
            {
                newline.GetComponent<SpriteRenderer>().color = Color.black;
                float cell = newline.transform.localScale.x;
                newline.transform.localScale = new Vector3(cell + lineSize, newline.transform.localScale.y, newline.transform.localScale.z);
                newline.transform.localPosition -= new Vector3(0f, 0f, 0.02f);
            }

            else if (i % 5 == 0)
            {
                newline.GetComponent<SpriteRenderer>().color = this.midLineColor;
                float midCell = newline.transform.localScale.x;
                newline.transform.localScale = new Vector3(midCell + lineSize, newline.transform.localScale.y, newline.transform.localScale.z);
                newline.transform.localPosition -= new Vector3(0f, 0f, 0.01f);
            }

            else
                lineYSet.Add(newline.transform);

            newline.transform.SetParent(gameBoard.transform);
        }
    }

    /// <summary>
    /// Zooms the board to a uniform scale and gives gameManager.miniMapViewObj the inverse scale
    /// (size 2 gives 0.5), so size must be nonzero. MapPosCheck runs first, then the clue positions
    /// are recomputed from the new board scale.
    /// </summary>
    public void SetMapSize(float size)
    {
        gameBoard.transform.localScale = new Vector3(size, size, 1f);
        gameManager.miniMapViewObj.localScale = new Vector3(1 / size, 1 / size, 1f);
        gameManager.MapPosCheck();
        TextPosChange();

    }

    /// <summary>
    /// Places each column clue at the centre of its cell on a span centred on zero, and each row
    /// clue the same way from the bottom. Example: mapSize 5 and width 10 give cellSize 0.5, so
    /// column 0 sits at -2.25 and column 9 at 2.25. Dividers sit on the boundary after every fifth
    /// cell except the last one, at index num / 5 - 1, and are hidden only when the board scale is
    /// exactly 1.
    /// </summary>
    public void TextPosChange()
    {
        mapSize = gamePanel.transform.localScale.x * gameBoard.transform.localScale.x;

        float cellSize = mapSize / width;
        float yCellSize = mapSize / height;

        for (int i = 0; i < width; i++)
        {
            xTextObjSet[i].transform.localPosition = new Vector3(-mapSize / 2 + (cellSize * i) + cellSize / 2, 0, 0);
            int num = i + 1;
            if (num % 5 == 0 && num != width)
            {
                int myNum = num / 5 - 1;
                xTextLineObjSet[myNum].transform.localPosition = new Vector3(-mapSize / 2 + cellSize * num, -0.15f, 2.5f);
                if (gameBoard.transform.localScale.x == 1f)
                    xTextLineObjSet[myNum].SetActive(false);
                else
                    xTextLineObjSet[myNum].SetActive(true);
            }
        }
        for (int i = 0; i < height; i++)
        {
            yTextObjSet[i].transform.localPosition = new Vector3(0, -mapSize / 2 + yCellSize / 2 + yCellSize * i, 0);
            int num = i + 1;
            if (num % 5 == 0 && num != height)
            {
                int myNum = num / 5 - 1;
                yTextLineObjSet[myNum].transform.localPosition = new Vector3(0.15f, -mapSize / 2 + yCellSize * num, 2.5f);
                if (gameBoard.transform.localScale.x == 1f)
                    yTextLineObjSet[myNum].SetActive(false);
                else
                    yTextLineObjSet[myNum].SetActive(true);
            }

        }
    }

    /// <summary>
    /// Creates one clue object per column and row plus fifth-cell dividers, fills answer from
    /// colorSet, and builds each clue. A size of 5 or less has no dividers.
    /// </summary>
    void TextSetting(int width, int height)
    {
        // Uses the same two-scale mapSize as TextPosChange, so the positions set here match what a
        // later TextPosChange computes.
        mapSize = gamePanel.transform.localScale.x * gameBoard.transform.localScale.x;

        xTextObjSet = new GameObject[width];
        yTextObjSet = new GameObject[height];
        // For width 15, (15 - 1) / 5 = 2 dividers, after cells 5 and 10; width 12 also has 2.
        xTextLineObjSet = new GameObject[(width - 1) / 5];
        yTextLineObjSet = new GameObject[(height - 1) / 5];

        float cellSize = mapSize / width;
        float yCellSize = mapSize / height;

        int sum = 0;
        for (int i = 0; i < width; i++)
        {
            xTextObjSet[i] = Instantiate(xTextObj);
            xTextObjSet[i].transform.SetParent(xTextSet.transform);
            xTextObjSet[i].transform.localPosition = new Vector3(-mapSize / 2 + (cellSize * i) + cellSize / 2, 0, 0);
            // Child 0 of each clue holds the highlight sprite that SelectTextColorChange swaps.
            // Every clue starts unselected.
            xTextObjSet[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = this.nonSelectLineSpr;
            // 20 / width is integer division. Width 5 gives 0.085, width 10 gives 0.065, and
            // widths 11 to 20 give 0.055; above 20 the scale is fixed at 0.037 with font size 32.
            float size = 0.045f + 0.01f * (20 / width);
            if (width > 20)
            {
                size = 0.037f;
                xTextObjSet[i].GetComponent<TextMesh>().fontSize = 32;
            }
            xTextObjSet[i].transform.localScale = new Vector3(size, size, 1);
            int num = i + 1;
            // Divider slots match the (width - 1) / 5 array size. For width 10 the array has one
            // slot: num 5 fills index 0, and num 10 equals width, so no divider is made there.
            if (num % 5 == 0 && num != width)
            {
                int myNum = num / 5 - 1;
                xTextLineObjSet[myNum] = Instantiate(textLineObj);
                xTextLineObjSet[myNum].transform.SetParent(xTextSet.transform);
                xTextLineObjSet[myNum].transform.localPosition = new Vector3(-mapSize / 2 + cellSize * num, -0.15f, 2f);
                xTextLineObjSet[myNum].GetComponent<SpriteRenderer>().sprite = numSpr[myNum];
                // Dividers start hidden. TextPosChange shows them once the board scale differs
                // from 1.
                xTextLineObjSet[myNum].SetActive(false);
            }
            // Column i of answer is filled right before AxisXCheck(i) reads it. Every column is
            // filled before the row loop below, so each AxisYCheck sees the full grid.
            for (int j = height - 1; j >= 0; j--)
            {
                if (colorSet[i, j] != Color.white)
                {
                    sum++;
                    answer[i, j] = true;

                }
            }
            AxisXCheck(i);

        }
        for (int i = 0; i < height; i++)
        {
            yTextObjSet[i] = Instantiate(yTextObj);
            yTextObjSet[i].transform.SetParent(yTextSet.transform);
            yTextObjSet[i].transform.localPosition = new Vector3(0, -mapSize / 2 + yCellSize / 2 + yCellSize * i, 0);
            yTextObjSet[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = this.nonSelectLineSpr;
            float size = 0.045f + 0.01f * (20 / height);
            if (height > 20)
            {
                size = 0.037f;
                yTextObjSet[i].GetComponent<TextMesh>().fontSize = 32;
            }
            yTextObjSet[i].transform.localScale = new Vector3(size, size, 1f);
            int num = i + 1;
            if (num % 5 == 0 && num != height)
            {
                int myNum = num / 5 - 1;
                yTextLineObjSet[myNum] = Instantiate(textLineObj);
                yTextLineObjSet[myNum].transform.SetParent(yTextSet.transform);
                yTextLineObjSet[myNum].transform.localPosition = new Vector3(0.15f, -mapSize / 2 + yCellSize * num, 2f);
                // Row dividers count from the top, so their number sprites are indexed in reverse
                // compared with the column ones; off a multiple of 5, the count rounds up to one.
                yTextLineObjSet[myNum].GetComponent<SpriteRenderer>().sprite = numSpr[(height - num - 1) / 5];
                yTextLineObjSet[myNum].SetActive(false);
            }
            AxisYCheck(i);
        }
    }

    

    /// <summary>
    /// Sets the highlight sprite of column posX's clue and row posY's clue together, to the
    /// selected or unselected sprite. If either clue has no child, neither is changed, and both
    /// indexes must lie within the created arrays.
    /// </summary>
    public void SelectTextColorChange(int posX, int posY, bool selectColor)
    {
        Sprite sp = null;

        if (!selectColor)
            sp = nonSelectLineSpr;

        else
            sp = selectLineSpr;

        if (xTextObjSet[posX].transform.childCount != 0 && yTextObjSet[posY].transform.childCount != 0)
        {
            xTextObjSet[posX].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sp;
            yTextObjSet[posY].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sp;
        }
    }

    /// <summary>
    /// Runs for the life of the component. Each run repositions the clue strips, waits one frame,
    /// and then starts a fresh copy of itself, so only one copy is active at a time.
    /// </summary>
    IEnumerator TextObjMove()
    {
        

        //값을 저장하는 텍스트오브젝트의 포지션값은 변하지 않으므로 이와 대조되는 값을 저장해둠
        float xTextSetPosY = xTextSet.transform.localPosition.y;
        float yTextSetPosX = yTextSet.transform.localPosition.x;

        //저장할 보드의 x좌표이동값
        float changeXtextSetXpos = gameBoard.transform.localPosition.x * gamePanel.transform.localScale.x ;
        //텍스트오브제긑에 대조되는 y값이므로 보드의 y좌표이동값
        float changeYtextSetYpos = gameBoard.transform.localPosition.y * gamePanel.transform.localScale.y ;

        // Only xTextSet's x and yTextSet's y follow the board. Their other axis is read fresh on
        // each run, so slides by the slide coroutines persist, while z is reset to 0.
        xTextSet.transform.localPosition = new Vector3(changeXtextSetXpos, xTextSetPosY, 0f);
        yTextSet.transform.localPosition = new Vector3(yTextSetPosX, changeYtextSetYpos, 0f);
        bool active;

        for (int i = 0; i < xTextObjSet.Length; i++)
        {            
            // A column clue whose offset x falls below -2.5 is deactivated, as is a row clue whose
            // offset y is above 2.5. Either reactivates on a later run once it is back inside.
            if(xTextObjSet[i].transform.localPosition.x + changeXtextSetXpos < -2.5f)
            {
                active = false;
            }
            else
            {
                active = true;
            }
            xTextObjSet[i].SetActive(active);
        }

        for (int i = 0; i < yTextObjSet.Length; i++)
        {
            if(yTextObjSet[i].transform.localPosition.y + changeYtextSetYpos > 2.5f)
            {
                active = false;
            }
            else
            {
                active = true;
            }
            yTextObjSet[i].SetActive(active);
        }
        
        yield return null;

        StartCoroutine(TextObjMove());
    }

    /// <summary>
    /// Toggles the row-clue strip. Each call stops any slide in progress and starts the opposite
    /// one, so a call mid-slide reverses from the current position instead of jumping.
    /// </summary>
    public void YTextSetPosChangeStart()
    {
        if (!yTextSetPosChangeOn)
        {
            if (yTextSetPosChange != null)
            {
                StopCoroutine(yTextSetPosChange);
                yTextSetPosChange = null;
            }
            yTextSetPosChange = StartCoroutine(_yTextSetPosUp());
            yTextSetPosChangeOn = true;
        }
        else
        {
            if (yTextSetPosChange != null)
            {
                StopCoroutine(yTextSetPosChange);
                yTextSetPosChange = null;
            }
            yTextSetPosChange = StartCoroutine(_yTextSetPosDown());
            yTextSetPosChangeOn = false;
        }
    }


    /// <summary>
    /// Moves yTextSet right by 2 * Time.deltaTime per step until x reaches 0.55, where it clamps
    /// and clears the handle. Steps are 0.02 s apart, and each step starts a new copy and stores
    /// its handle so YTextSetPosChangeStart can stop whichever copy is current. At a deltaTime of
    /// 0.0167 a step moves about 0.033, so a slide from 0 takes about 17 steps.
    /// </summary>
    IEnumerator _yTextSetPosUp()
    {
        Vector3 yTextSetPos = yTextSet.transform.localPosition;

        if (yTextSetPos.x < 0.55f)
        {
            yTextSet.transform.localPosition = new Vector3(yTextSetPos.x + Time.deltaTime * 2f, yTextSetPos.y, yTextSetPos.z);
        }

        else
        {
            yTextSet.transform.localPosition = new Vector3(0.55f, yTextSetPos.y, yTextSetPos.z);
            yTextSetPosChange = null;
            yield break;
        }


        yield return new WaitForSeconds(0.02f);
        yTextSetPosChange = null;
        yTextSetPosChange = StartCoroutine(_yTextSetPosUp());
    }

    /// <summary>
    /// Mirror of _yTextSetPosUp that slides x back down to 0.
    /// </summary>
    IEnumerator _yTextSetPosDown()
    {
        Vector3 yTextSetPos = yTextSet.transform.localPosition;

        if (yTextSetPos.x > 0f)
        {
            yTextSet.transform.localPosition = new Vector3(yTextSetPos.x - Time.deltaTime * 2f, yTextSetPos.y , yTextSetPos.z );
        }

        else
        {
            yTextSet.transform.localPosition = new Vector3(0f, yTextSetPos.y , yTextSetPos.z );
            yTextSetPosChange = null;
            yield break;
        }

        yield return new WaitForSeconds(0.02f);
        yTextSetPosChange = null;
        yTextSetPosChange = StartCoroutine(_yTextSetPosDown());
    }

    /// <summary>
    /// Same toggle for the column-clue strip, which slides along y instead of x.
    /// </summary>
    public void XTextSetPosChangeStart()
    {
        if (!xTextSetPosChangeOn)
        {
            if (xTextSetPosChange != null)
            {
                StopCoroutine(xTextSetPosChange);
                xTextSetPosChange = null;
            }
            xTextSetPosChange = StartCoroutine(_xTextSetPosUp());
            xTextSetPosChangeOn = true;
        }
        else
        {
            if (xTextSetPosChange != null)
            {
                StopCoroutine(xTextSetPosChange);
                xTextSetPosChange = null;
            }
            xTextSetPosChange = StartCoroutine(_xTextSetPosDown());
            xTextSetPosChangeOn = false;
        }
    }


    /// <summary>
    /// Moves xTextSet down until y reaches -0.55, using the same step size, interval and handle
    /// rules as _yTextSetPosUp.
    /// </summary>
    IEnumerator _xTextSetPosUp()
    {
        Vector3 xTextSetPos = xTextSet.transform.localPosition;

        if (xTextSetPos.y > -0.55f)
        {
            xTextSet.transform.localPosition = new Vector3(xTextSetPos.x, xTextSetPos.y - Time.deltaTime * 2f, xTextSetPos.z);
        }

        else
        {
            xTextSet.transform.localPosition = new Vector3(xTextSetPos.x, -0.55f, xTextSetPos.z);
            xTextSetPosChange = null;
            yield break;
        }


        yield return new WaitForSeconds(0.02f);
        xTextSetPosChange = null;
        xTextSetPosChange = StartCoroutine(_xTextSetPosUp());
    }

    /// <summary>
    /// Slides xTextSet's y back up to 0.
    /// </summary>
    IEnumerator _xTextSetPosDown()
    {
        Vector3 xTextSetPos = xTextSet.transform.localPosition;

        if (xTextSetPos.y < 0f)
        {
            xTextSet.transform.localPosition = new Vector3(xTextSetPos.x, xTextSetPos.y + Time.deltaTime * 2f, xTextSetPos.z);
        }

        else
        {
            xTextSet.transform.localPosition = new Vector3(xTextSetPos.x, 0, xTextSetPos.z);
            xTextSetPosChange = null;
            yield break;
        }

        yield return new WaitForSeconds(0.02f);
        xTextSetPosChange = null;
        xTextSetPosChange = StartCoroutine(_xTextSetPosDown());
    }

    /// <summary>
    /// Recomputes the screen-based thickness and divides it by the combined scale of gameParent,
    /// gamePanel and gameBoard, giving the local scale the thin lines under gameBoard need. For
    /// example, 0.52 with a combined scale of 2 becomes 0.26. Only lines in lineXSet and lineYSet
    /// change, so borders and fifth lines keep the thickness they were created with.
    /// </summary>
    public void LineSizeSetting()
    {
        lineSize = mainCamera.orthographicSize * 2 / (Screen.height * 0.01f);
        lineSize /= (gameParent.transform.localScale.x * gamePanel.transform.localScale.x * gameBoard.transform.localScale.x);
        for (int i = 0; i < lineXSet.Count; i++)
        {
            lineXSet[i].localScale = new Vector3(lineXSet[i].localScale.x, lineSize, 0f);
        }
        for (int i = 0; i < lineYSet.Count; i++)
        {
            lineYSet[i].localScale = new Vector3(lineSize, lineYSet[i].localScale.y, 0f);
        }
    }
}
